using Draritix.Configuration;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Access to all translations in the solution.
    /// </summary>
    public partial class Translations:TranslationsBase
    {
		///<summary>
		///<para>
		///fenladex_payload_column32
		///</para>
		///<para>
		///Payload column32
		///</para>
		///</summary>
		public string fenladex_payload_column32
		{
			// Read-only: there is no setter, so the text can only change through the translation
			// store and never by assignment on this object.
			get
			{
				// The key is looked up again on every read and nothing is kept in a field, so a
				// caller that needs one stable value for a whole screen must keep its own copy.
				return GetTranslation(@"fenladex_payload_column32");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column32s
		///</para>
		///<para>
		///column32
		///</para>
		///</summary>
		public string fenladex_payload_column32s
		{
			// The s-suffixed key is the short label and the plain key the full heading, with
			// defaults "column32" and "Payload column32". They are separate entries in the store,
			// and neither text is derived from the other.
			get
			{
				// The literal must equal the store key character for character. The property name
				// plays no part in the lookup, so renaming the property keeps the same text, while
				// editing only the literal switches to a different entry.
				return GetTranslation(@"fenladex_payload_column32s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column33
		///</para>
		///<para>
		///Payload column33
		///</para>
		///</summary>
		public string fenladex_payload_column33
		{
			// Whatever GetTranslation returns is passed to the caller unchanged, with no null or
			// empty check in this getter.
			get
			{
				return GetTranslation(@"fenladex_payload_column33");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column33s
		///</para>
		///<para>
		///column33
		///</para>
		///</summary>
		public string fenladex_payload_column33s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column33s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column34
		///</para>
		///<para>
		///Payload column34
		///</para>
		///</summary>
		public string fenladex_payload_column34
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column34");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column34s
		///</para>
		///<para>
		///column34
		///</para>
		///</summary>
		public string fenladex_payload_column34s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column34s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column35
		///</para>
		///<para>
		///Payload column35
		///</para>
		///</summary>
		public string fenladex_payload_column35
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column35");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column35s
		///</para>
		///<para>
		///column35
		///</para>
		///</summary>
		public string fenladex_payload_column35s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column35s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column36
		///</para>
		///<para>
		///Payload column36
		///</para>
		///</summary>
		public string fenladex_payload_column36
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column36");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column36s
		///</para>
		///<para>
		///column36
		///</para>
		///</summary>
		public string fenladex_payload_column36s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column36s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column37
		///</para>
		///<para>
		///Payload column37
		///</para>
		///</summary>
		public string fenladex_payload_column37
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column37");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column37s
		///</para>
		///<para>
		///column37
		///</para>
		///</summary>
		public string fenladex_payload_column37s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column37s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column38
		///</para>
		///<para>
		///Payload column38
		///</para>
		///</summary>
		public string fenladex_payload_column38
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column38");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column38s
		///</para>
		///<para>
		///column38
		///</para>
		///</summary>
		public string fenladex_payload_column38s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column38s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column39
		///</para>
		///<para>
		///Payload column39
		///</para>
		///</summary>
		public string fenladex_payload_column39
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column39");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column39s
		///</para>
		///<para>
		///column39
		///</para>
		///</summary>
		public string fenladex_payload_column39s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column39s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column4
		///</para>
		///<para>
		///Payload column4
		///</para>
		///</summary>
		public string fenladex_payload_column4
		{
			get
			{
				// Entries are ordered by base key as text, each followed by its s-suffixed short
				// form, which puts column4 after column39s and before column40.
				return GetTranslation(@"fenladex_payload_column4");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column4s
		///</para>
		///<para>
		///column4
		///</para>
		///</summary>
		public string fenladex_payload_column4s
		{
			get
			{
				// Pure ordinal order would put column40 ahead of column4s, because '0' sorts
				// before 's'. Keeping each short form next to its full key is a rule of this
				// listing, not of string order.
				return GetTranslation(@"fenladex_payload_column4s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column40
		///</para>
		///<para>
		///Payload column40
		///</para>
		///</summary>
		public string fenladex_payload_column40
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column40");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column40s
		///</para>
		///<para>
		///column40
		///</para>
		///</summary>
		public string fenladex_payload_column40s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column40s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column41
		///</para>
		///<para>
		///Payload column41
		///</para>
		///</summary>
		public string fenladex_payload_column41
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column41");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column41s
		///</para>
		///<para>
		///column41
		///</para>
		///</summary>
		public string fenladex_payload_column41s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column41s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column42
		///</para>
		///<para>
		///Payload column42
		///</para>
		///</summary>
		public string fenladex_payload_column42
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column42");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column42s
		///</para>
		///<para>
		///column42
		///</para>
		///</summary>
		public string fenladex_payload_column42s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column42s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column43
		///</para>
		///<para>
		///Payload column43
		///</para>
		///</summary>
		public string fenladex_payload_column43
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column43");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column43s
		///</para>
		///<para>
		///column43
		///</para>
		///</summary>
		public string fenladex_payload_column43s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column43s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column44
		///</para>
		///<para>
		///Payload column44
		///</para>
		///</summary>
		public string fenladex_payload_column44
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column44");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column44s
		///</para>
		///<para>
		///column44
		///</para>
		///</summary>
		public string fenladex_payload_column44s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column44s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column45
		///</para>
		///<para>
		///Payload column45
		///</para>
		///</summary>
		public string fenladex_payload_column45
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column45");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column45s
		///</para>
		///<para>
		///column45
		///</para>
		///</summary>
		public string fenladex_payload_column45s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column45s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column46
		///</para>
		///<para>
		///Payload column46
		///</para>
		///</summary>
		public string fenladex_payload_column46
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column46");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column46s
		///</para>
		///<para>
		///column46
		///</para>
		///</summary>
		public string fenladex_payload_column46s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column46s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column47
		///</para>
		///<para>
		///Payload column47
		///</para>
		///</summary>
		public string fenladex_payload_column47
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column47");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column47s
		///</para>
		///<para>
		///column47
		///</para>
		///</summary>
		public string fenladex_payload_column47s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column47s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column48
		///</para>
		///<para>
		///Payload column48
		///</para>
		///</summary>
		public string fenladex_payload_column48
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column48");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column48s
		///</para>
		///<para>
		///column48
		///</para>
		///</summary>
		public string fenladex_payload_column48s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column48s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column49
		///</para>
		///<para>
		///Payload column49
		///</para>
		///</summary>
		public string fenladex_payload_column49
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column49");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column49s
		///</para>
		///<para>
		///column49
		///</para>
		///</summary>
		public string fenladex_payload_column49s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column49s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column5
		///</para>
		///<para>
		///Payload column5
		///</para>
		///</summary>
		public string fenladex_payload_column5
		{
			get
			{
				// By the same ordering, column5 follows column49s rather than column4s.
				return GetTranslation(@"fenladex_payload_column5");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column5s
		///</para>
		///<para>
		///column5
		///</para>
		///</summary>
		public string fenladex_payload_column5s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column5s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column50
		///</para>
		///<para>
		///Payload column50
		///</para>
		///</summary>
		public string fenladex_payload_column50
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column50");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column50s
		///</para>
		///<para>
		///column50
		///</para>
		///</summary>
		public string fenladex_payload_column50s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column50s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column51
		///</para>
		///<para>
		///Payload column51
		///</para>
		///</summary>
		public string fenladex_payload_column51
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column51");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column51s
		///</para>
		///<para>
		///column51
		///</para>
		///</summary>
		public string fenladex_payload_column51s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column51s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column52
		///</para>
		///<para>
		///Payload column52
		///</para>
		///</summary>
		public string fenladex_payload_column52
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column52");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column52s
		///</para>
		///<para>
		///column52
		///</para>
		///</summary>
		public string fenladex_payload_column52s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column52s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column53
		///</para>
		///<para>
		///Payload column53
		///</para>
		///</summary>
		public string fenladex_payload_column53
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column53");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column53s
		///</para>
		///<para>
		///column53
		///</para>
		///</summary>
		public string fenladex_payload_column53s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column53s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column54
		///</para>
		///<para>
		///Payload column54
		///</para>
		///</summary>
		public string fenladex_payload_column54
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column54");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column54s
		///</para>
		///<para>
		///column54
		///</para>
		///</summary>
		public string fenladex_payload_column54s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column54s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column55
		///</para>
		///<para>
		///Payload column55
		///</para>
		///</summary>
		public string fenladex_payload_column55
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column55");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column55s
		///</para>
		///<para>
		///column55
		///</para>
		///</summary>
		public string fenladex_payload_column55s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column55s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column56
		///</para>
		///<para>
		///Payload column56
		///</para>
		///</summary>
		public string fenladex_payload_column56
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column56");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column56s
		///</para>
		///<para>
		///column56
		///</para>
		///</summary>
		public string fenladex_payload_column56s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column56s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column57
		///</para>
		///<para>
		///Payload column57
		///</para>
		///</summary>
		public string fenladex_payload_column57
		{
			get
			{
				// For column number N, the full key is fenladex_payload_columnN and the short key
				// appends 's'. For example, 57 gives fenladex_payload_column57 and
				// fenladex_payload_column57s.
				return GetTranslation(@"fenladex_payload_column57");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column57s
		///</para>
		///<para>
		///column57
		///</para>
		///</summary>
		public string fenladex_payload_column57s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column57s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column58
		///</para>
		///<para>
		///Payload column58
		///</para>
		///</summary>
		public string fenladex_payload_column58
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column58");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column58s
		///</para>
		///<para>
		///column58
		///</para>
		///</summary>
		public string fenladex_payload_column58s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column58s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column59
		///</para>
		///<para>
		///Payload column59
		///</para>
		///</summary>
		public string fenladex_payload_column59
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column59");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column59s
		///</para>
		///<para>
		///column59
		///</para>
		///</summary>
		public string fenladex_payload_column59s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column59s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column6
		///</para>
		///<para>
		///Payload column6
		///</para>
		///</summary>
		public string fenladex_payload_column6
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column6");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column6s
		///</para>
		///<para>
		///column6
		///</para>
		///</summary>
		public string fenladex_payload_column6s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column6s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column60
		///</para>
		///<para>
		///Payload column60
		///</para>
		///</summary>
		public string fenladex_payload_column60
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column60");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column60s
		///</para>
		///<para>
		///column60
		///</para>
		///</summary>
		public string fenladex_payload_column60s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column60s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column61
		///</para>
		///<para>
		///Payload column61
		///</para>
		///</summary>
		public string fenladex_payload_column61
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column61");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column61s
		///</para>
		///<para>
		///column61
		///</para>
		///</summary>
		public string fenladex_payload_column61s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column61s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column62
		///</para>
		///<para>
		///Payload column62
		///</para>
		///</summary>
		public string fenladex_payload_column62
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column62");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column62s
		///</para>
		///<para>
		///column62
		///</para>
		///</summary>
		public string fenladex_payload_column62s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column62s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column63
		///</para>
		///<para>
		///Payload column63
		///</para>
		///</summary>
		public string fenladex_payload_column63
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column63");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column63s
		///</para>
		///<para>
		///column63
		///</para>
		///</summary>
		public string fenladex_payload_column63s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column63s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column64
		///</para>
		///<para>
		///Payload column64
		///</para>
		///</summary>
		public string fenladex_payload_column64
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column64");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column64s
		///</para>
		///<para>
		///column64
		///</para>
		///</summary>
		public string fenladex_payload_column64s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column64s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column65
		///</para>
		///<para>
		///Payload column65
		///</para>
		///</summary>
		public string fenladex_payload_column65
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column65");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column65s
		///</para>
		///<para>
		///column65
		///</para>
		///</summary>
		public string fenladex_payload_column65s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column65s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column66
		///</para>
		///<para>
		///Payload column66
		///</para>
		///</summary>
		public string fenladex_payload_column66
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column66");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column66s
		///</para>
		///<para>
		///column66
		///</para>
		///</summary>
		public string fenladex_payload_column66s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column66s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column67
		///</para>
		///<para>
		///Payload column67
		///</para>
		///</summary>
		public string fenladex_payload_column67
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column67");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column67s
		///</para>
		///<para>
		///column67
		///</para>
		///</summary>
		public string fenladex_payload_column67s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column67s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column68
		///</para>
		///<para>
		///Payload column68
		///</para>
		///</summary>
		public string fenladex_payload_column68
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column68");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column68s
		///</para>
		///<para>
		///column68
		///</para>
		///</summary>
		public string fenladex_payload_column68s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column68s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column69
		///</para>
		///<para>
		///Payload column69
		///</para>
		///</summary>
		public string fenladex_payload_column69
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column69");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column69s
		///</para>
		///<para>
		///column69
		///</para>
		///</summary>
		public string fenladex_payload_column69s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column69s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column7
		///</para>
		///<para>
		///Payload column7
		///</para>
		///</summary>
		public string fenladex_payload_column7
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column7");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column7s
		///</para>
		///<para>
		///column7
		///</para>
		///</summary>
		public string fenladex_payload_column7s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column7s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column70
		///</para>
		///<para>
		///Payload column70
		///</para>
		///</summary>
		public string fenladex_payload_column70
		{
			get
			{
				// The verbatim @ prefix changes nothing for this key, since it holds no backslash
				// or quote. A key that did contain a quote would need it doubled inside the
				// literal.
				return GetTranslation(@"fenladex_payload_column70");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column70s
		///</para>
		///<para>
		///column70
		///</para>
		///</summary>
		public string fenladex_payload_column70s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column70s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column71
		///</para>
		///<para>
		///Payload column71
		///</para>
		///</summary>
		public string fenladex_payload_column71
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column71");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column71s
		///</para>
		///<para>
		///column71
		///</para>
		///</summary>
		public string fenladex_payload_column71s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column71s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column72
		///</para>
		///<para>
		///Payload column72
		///</para>
		///</summary>
		public string fenladex_payload_column72
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column72");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column72s
		///</para>
		///<para>
		///column72
		///</para>
		///</summary>
		public string fenladex_payload_column72s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column72s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column73
		///</para>
		///<para>
		///Payload column73
		///</para>
		///</summary>
		public string fenladex_payload_column73
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column73");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column73s
		///</para>
		///<para>
		///column73
		///</para>
		///</summary>
		public string fenladex_payload_column73s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column73s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column74
		///</para>
		///<para>
		///Payload column74
		///</para>
		///</summary>
		public string fenladex_payload_column74
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column74");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column74s
		///</para>
		///<para>
		///column74
		///</para>
		///</summary>
		public string fenladex_payload_column74s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column74s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column75
		///</para>
		///<para>
		///Payload column75
		///</para>
		///</summary>
		public string fenladex_payload_column75
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column75");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column75s
		///</para>
		///<para>
		///column75
		///</para>
		///</summary>
		public string fenladex_payload_column75s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column75s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column76
		///</para>
		///<para>
		///Payload column76
		///</para>
		///</summary>
		public string fenladex_payload_column76
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column76");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column76s
		///</para>
		///<para>
		///column76
		///</para>
		///</summary>
		public string fenladex_payload_column76s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column76s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column77
		///</para>
		///<para>
		///Payload column77
		///</para>
		///</summary>
		public string fenladex_payload_column77
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column77");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column77s
		///</para>
		///<para>
		///column77
		///</para>
		///</summary>
		public string fenladex_payload_column77s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column77s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column78
		///</para>
		///<para>
		///Payload column78
		///</para>
		///</summary>
		public string fenladex_payload_column78
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column78");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column78s
		///</para>
		///<para>
		///column78
		///</para>
		///</summary>
		public string fenladex_payload_column78s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column78s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column79
		///</para>
		///<para>
		///Payload column79
		///</para>
		///</summary>
		public string fenladex_payload_column79
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column79");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column79s
		///</para>
		///<para>
		///column79
		///</para>
		///</summary>
		public string fenladex_payload_column79s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column79s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column8
		///</para>
		///<para>
		///Payload column8
		///</para>
		///</summary>
		public string fenladex_payload_column8
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column8");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column8s
		///</para>
		///<para>
		///column8
		///</para>
		///</summary>
		public string fenladex_payload_column8s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column8s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column80
		///</para>
		///<para>
		///Payload column80
		///</para>
		///</summary>
		public string fenladex_payload_column80
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column80");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column80s
		///</para>
		///<para>
		///column80
		///</para>
		///</summary>
		public string fenladex_payload_column80s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column80s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column81
		///</para>
		///<para>
		///Payload column81
		///</para>
		///</summary>
		public string fenladex_payload_column81
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column81");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column81s
		///</para>
		///<para>
		///column81
		///</para>
		///</summary>
		public string fenladex_payload_column81s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column81s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column82
		///</para>
		///<para>
		///Payload column82
		///</para>
		///</summary>
		public string fenladex_payload_column82
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column82");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column82s
		///</para>
		///<para>
		///column82
		///</para>
		///</summary>
		public string fenladex_payload_column82s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column82s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column83
		///</para>
		///<para>
		///Payload column83
		///</para>
		///</summary>
		public string fenladex_payload_column83
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column83");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column83s
		///</para>
		///<para>
		///column83
		///</para>
		///</summary>
		public string fenladex_payload_column83s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column83s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column84
		///</para>
		///<para>
		///Payload column84
		///</para>
		///</summary>
		public string fenladex_payload_column84
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column84");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column84s
		///</para>
		///<para>
		///column84
		///</para>
		///</summary>
		public string fenladex_payload_column84s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column84s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column85
		///</para>
		///<para>
		///Payload column85
		///</para>
		///</summary>
		public string fenladex_payload_column85
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column85");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column85s
		///</para>
		///<para>
		///column85
		///</para>
		///</summary>
		public string fenladex_payload_column85s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column85s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column86
		///</para>
		///<para>
		///Payload column86
		///</para>
		///</summary>
		public string fenladex_payload_column86
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column86");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column86s
		///</para>
		///<para>
		///column86
		///</para>
		///</summary>
		public string fenladex_payload_column86s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column86s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column87
		///</para>
		///<para>
		///Payload column87
		///</para>
		///</summary>
		public string fenladex_payload_column87
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column87");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column87s
		///</para>
		///<para>
		///column87
		///</para>
		///</summary>
		public string fenladex_payload_column87s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column87s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column88
		///</para>
		///<para>
		///Payload column88
		///</para>
		///</summary>
		public string fenladex_payload_column88
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column88");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column88s
		///</para>
		///<para>
		///column88
		///</para>
		///</summary>
		public string fenladex_payload_column88s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column88s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column89
		///</para>
		///<para>
		///Payload column89
		///</para>
		///</summary>
		public string fenladex_payload_column89
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column89");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column89s
		///</para>
		///<para>
		///column89
		///</para>
		///</summary>
		public string fenladex_payload_column89s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column89s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column9
		///</para>
		///<para>
		///Payload column9
		///</para>
		///</summary>
		public string fenladex_payload_column9
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column9");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column9s
		///</para>
		///<para>
		///column9
		///</para>
		///</summary>
		public string fenladex_payload_column9s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column9s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column90
		///</para>
		///<para>
		///Payload column90
		///</para>
		///</summary>
		public string fenladex_payload_column90
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column90");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column90s
		///</para>
		///<para>
		///column90
		///</para>
		///</summary>
		public string fenladex_payload_column90s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column90s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column91
		///</para>
		///<para>
		///Payload column91
		///</para>
		///</summary>
		public string fenladex_payload_column91
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column91");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column91s
		///</para>
		///<para>
		///column91
		///</para>
		///</summary>
		public string fenladex_payload_column91s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column91s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column92
		///</para>
		///<para>
		///Payload column92
		///</para>
		///</summary>
		public string fenladex_payload_column92
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column92");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column92s
		///</para>
		///<para>
		///column92
		///</para>
		///</summary>
		public string fenladex_payload_column92s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column92s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column93
		///</para>
		///<para>
		///Payload column93
		///</para>
		///</summary>
		public string fenladex_payload_column93
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column93");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column93s
		///</para>
		///<para>
		///column93
		///</para>
		///</summary>
		public string fenladex_payload_column93s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column93s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column94
		///</para>
		///<para>
		///Payload column94
		///</para>
		///</summary>
		public string fenladex_payload_column94
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column94");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column94s
		///</para>
		///<para>
		///column94
		///</para>
		///</summary>
		public string fenladex_payload_column94s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column94s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column95
		///</para>
		///<para>
		///Payload column95
		///</para>
		///</summary>
		public string fenladex_payload_column95
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column95");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column95s
		///</para>
		///<para>
		///column95
		///</para>
		///</summary>
		public string fenladex_payload_column95s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column95s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column96
		///</para>
		///<para>
		///Payload column96
		///</para>
		///</summary>
		public string fenladex_payload_column96
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column96");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column96s
		///</para>
		///<para>
		///column96
		///</para>
		///</summary>
		public string fenladex_payload_column96s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column96s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column97
		///</para>
		///<para>
		///Payload column97
		///</para>
		///</summary>
		public string fenladex_payload_column97
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column97");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column97s
		///</para>
		///<para>
		///column97
		///</para>
		///</summary>
		public string fenladex_payload_column97s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column97s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column98
		///</para>
		///<para>
		///Payload column98
		///</para>
		///</summary>
		public string fenladex_payload_column98
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column98");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column98s
		///</para>
		///<para>
		///column98
		///</para>
		///</summary>
		public string fenladex_payload_column98s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column98s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column99
		///</para>
		///<para>
		///Payload column99
		///</para>
		///</summary>
		public string fenladex_payload_column99
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column99");
			}
		}
		///<summary>
		///<para>
		///fenladex_payload_column99s
		///</para>
		///<para>
		///column99
		///</para>
		///</summary>
		public string fenladex_payload_column99s
		{
			get
			{
				return GetTranslation(@"fenladex_payload_column99s");
			}
		}
		///<summary>
		///<para>
		///fenladex_payloads
		///</para>
		///</summary>
		public string fenladex_payloads
		{
			get
			{
				// The summary for this key records only the key and no default wording, so this
				// property draws its text solely from the store entry.
				return GetTranslation(@"fenladex_payloads");
			}
		}
		///<summary>
		///<para>
		///fenladex_pending_change
		///</para>
		///<para>
		///pending change
		///</para>
		///</summary>
		public string fenladex_pending_change
		{
			get
			{
				// The key joins its words with an underscore, while the default wording "pending
				// change" uses a space and is all lower case.
				return GetTranslation(@"fenladex_pending_change");
			}
		}
    }
}
