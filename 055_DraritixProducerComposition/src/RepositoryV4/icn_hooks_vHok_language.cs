using System; 
using System.CodeDom.Compiler; 
namespace Draritix.Producer.Composition.RepositoryV4 {
	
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

		em,

		python,

		csharp,
	}
}
