using System; 
using System.CodeDom.Compiler; 
namespace Draritix.Producer.Composition.RepositoryV1 {
	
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

		hok_language_cs,

		hok_language_sql,

		hok_language_cs_script,
	}
}
