using System; 
using System.CodeDom.Compiler; 
namespace Draritix.Producer.Composition.RepositoryV7 {
	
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

		C,

		CS,

		VB,
	}
	
	/// <remarks/>
	[GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
	[Serializable()]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
	public enum icn_resources_vRse_language {
		
		/// <remarks/>
		all,
		
		/// <remarks/>
		ar,
		
		/// <remarks/>
		de,
		
		/// <remarks/>
		en,
		
		/// <remarks/>
		es,
		
		/// <remarks/>
		fr,
		
		/// <remarks/>
		hi,
		
		/// <remarks/>
		it,
		
		/// <remarks/>
		ja,
		
		/// <remarks/>
		nl,
		
		/// <remarks/>
		pt,
		
		/// <remarks/>
		ru,
		
		/// <remarks/>
		zh,

		af_ZA,

		ar_BH,

		da_DK,

		de_DE,

		el_GR,

		en_US,

		es_ES,

		fr_FR,

		fy_NL,

		is_IS,

		it_IT,

		nl_NL,

		no_NO,
	}
}
