using System; 
using System.CodeDom.Compiler; 
using System.Xml.Serialization; 
using System.Xml.Schema; 

namespace Draritix.Producer.Composition {
	/// <remarks/>
	[GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
	[Serializable()]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
	public enum icn_hooks_vHok_language {
		
		/// <remarks/>
		CSharp,
		
		/// <remarks/>
		VisualBasic,
		
		/// <remarks/>
		JScript,
		
		/// <remarks/>
		sql,
	}
}
