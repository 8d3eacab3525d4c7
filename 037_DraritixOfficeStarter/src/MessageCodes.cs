using System.Reflection;
using System.Resources;

namespace Draritix.Office.Starter
{
    /// <summary>
    /// Defines constants for message codes.
    /// </summary>
    public class MessageCodes
    {
        /// <summary>
        /// Each value equals its constant's name, so a logged code can be searched for directly in
        /// the source. All values shown are distinct.
        /// </summary>
        public const string itgenosr001 = "itgenosr001";
        
        public const string itgenosr002 = "itgenosr002";
        
        public const string itgenosr003 = "itgenosr003";
        
        public const string itgenosr004 = "itgenosr004";
        
        public const string itgenosr005 = "itgenosr005";
        
        public const string itgenosr006 = "itgenosr006";
        
        public const string itgenosr007 = "itgenosr007";
        
        public const string itgenosr008 = "itgenosr008";
        
        public const string itgenosr009 = "itgenosr009";
        
        public const string itgenosr010 = "itgenosr010";
        
        public const string itgenosr011 = "itgenosr011";
        
        public const string itgenosr012 = "itgenosr012";
        
        public const string itgenosr013 = "itgenosr013";
        
        public const string itgenosr014 = "itgenosr014";
        
        public const string itgenosr015 = "itgenosr015";
        
        public const string itgenosr016 = "itgenosr016";
        
        public const string itgenosr017 = "itgenosr017";
        
        public const string itgenosr018 = "itgenosr018";
        
        public const string itgenosr019 = "itgenosr019";
        
        public const string itgenosr020 = "itgenosr020";
        
        public const string itgenosr021 = "itgenosr021";
        
        public const string itgenosr022 = "itgenosr022";
        
        public const string itgenosr023 = "itgenosr023";
        
        public const string itgenosr024 = "itgenosr024";
        
        public const string itgenosr025 = "itgenosr025";
        
        public const string itgenosr026 = "itgenosr026";
        
        public const string itgenosr027 = "itgenosr027";
        
        public const string itgenosr028 = "itgenosr028";
        
        public const string itgenosr029 = "itgenosr029";
        
        public const string itgenosr030 = "itgenosr030";
        
        public const string itgenosr031 = "itgenosr031";
        
        public const string itgenosr032 = "itgenosr032";
        
        public const string itgenosr033 = "itgenosr033";
        
        public const string itgenosr034 = "itgenosr034";
        
        public const string itgenosr035 = "itgenosr035";
        
        public const string itgenosr036 = "itgenosr036";
        
        public const string itgenosr037 = "itgenosr037";

        public const string itgenosr038 = "itgenosr038";

        public const string itgenosr039 = "itgenosr039";

        public const string itgenosr040 = "itgenosr040";

        public const string itgenosr041 = "itgenosr041";

        public const string itgenosr042 = "itgenosr042";

        public const string itgenosr043 = "itgenosr043";

        public const string itgenosr044 = "itgenosr044";

        public const string itgenosr045 = "itgenosr045";

        public const string itgenosr046 = "itgenosr046";

        public const string itgenosr047 = "itgenosr047";

        public const string itgenosr048 = "itgenosr048";

        public const string itgenosr049 = "itgenosr049";

        public const string itgenosr050 = "itgenosr050";

        public const string itgenosr051 = "itgenosr051";

        public const string itgenosr052 = "itgenosr052";

        public const string itgenosr053 = "itgenosr053";

        public const string itgenosr054 = "itgenosr054";

        public const string itgenosr055 = "itgenosr055";

        public const string itgenosr056 = "itgenosr056";

        public const string itgenosr057 = "itgenosr057";

        public const string itgenosr058 = "itgenosr058";

        public const string itgenosr059 = "itgenosr059";

        public const string itgenosr060 = "itgenosr060";

        public const string itgenosr061 = "itgenosr061";

        public const string itgenosr062 = "itgenosr062";

        public const string itgenosr063 = "itgenosr063";

        public const string itgenosr064 = "itgenosr064";

        public const string itgenosr065 = "itgenosr065";

        public const string itgenosr066 = "itgenosr066";

        public const string itgenosr067 = "itgenosr067";

        public const string itgenosr068 = "itgenosr068";

        public const string itgenosr069 = "itgenosr069";

        public const string itgenosr070 = "itgenosr070";

        public const string itgenosr071 = "itgenosr071";

        public const string itgenosr072 = "itgenosr072";

        public const string itgenosr073 = "itgenosr073";

        public const string itgenosr074 = "itgenosr074";

        public const string itgenosr075 = "itgenosr075";

        public const string itgenosr076 = "itgenosr076";

        public const string itgenosr077 = "itgenosr077";

        public const string itgenosr078 = "itgenosr078";

        public const string itgenosr079 = "itgenosr079";

        public const string itgenosr080 = "itgenosr080";

        /// <summary>
        /// Draritix.Office.Starter exception.
        /// </summary>
        public const string itgenosr081 = "itgenosr081";

        /// <summary>
        /// Draritix.Office.Starter exception with inner exception.
        /// </summary>
        public const string itgenosr082 = "itgenosr082";

        public const string itgenosr083 = "itgenosr083";

        public const string itgenosr084 = "itgenosr084";

        public const string itgenosr085 = "itgenosr085";

        public const string itgenosr086 = "itgenosr086";

        public const string itgenosr087 = "itgenosr087";

        public const string itgenosr088 = "itgenosr088";

        /// <summary>
        /// The add-in assembly is missing while preloading the ribbon type.
        /// </summary>
        public const string itgenosr089 = "itgenosr089";

        /// <summary>
        /// Add-in assembly is missing while preloading the ribbon.
        /// </summary>
        public const string itgenosr090 = "itgenosr090";

        /// <summary>
        /// Starter configuration is missing at preloading within the add-in loader.
        /// </summary>
        public const string itgenosr091 = "itgenosr091";

        /// <summary>
        /// Starter configuration is missing at initialization of shadow copy in the add-in loader.
        /// </summary>
        public const string itgenosr092 = "itgenosr092";

        /// <summary>
        /// Starter configuration is missing at initialization of the add-in.
        /// </summary>
        public const string itgenosr093 = "itgenosr093";

        /// <summary>
        /// The add-in assembly could not be loaded.
        /// </summary>
        public const string itgenosr094 = "itgenosr094";

        /// <summary>
        /// The add-in assembly is missing.
        /// </summary>
        public const string itgenosr095 = "itgenosr095";

        /// <summary>
        /// Can't find VSTO Office starter configuration file.
        /// </summary>
        public const string itgenosr096 = "itgenosr096";

        /// <summary>
        /// Starter configuration file has no useful contents.
        /// </summary>
        public const string itgenosr097 = "itgenosr097";

        /// <summary>
        /// Starter configuration could not be loaded.
        /// </summary>
        public const string itgenosr098 = "itgenosr098";

        /// <summary>
        /// Starter configuration invalid; Property 'AddInAssemblyName' is empty.
        /// </summary>
        public const string itgenosr099 = "itgenosr099";

        /// <summary>
        /// Starter configuration invalid; Property 'AddInRibbonTypeName' is empty.
        /// </summary>
        public const string itgenosr100 = "itgenosr100";

        /// <summary>
        /// Starter configuration invalid; Property 'AddInTypeName' is empty.
        /// </summary>
        public const string itgenosr101 = "itgenosr101";

        /// <summary>
        /// Starter configuration invalid; Property 'ProductName' is empty.
        /// </summary>
        public const string itgenosr102 = "itgenosr102";

        /// <summary>
        /// Starter configuration is missing during create ribbon objects.
        /// </summary>
        public const string itgenosr103 = "itgenosr103";

        /// <summary>
        /// The add-in assembly is missing during ribbon object instantiation.
        /// </summary>
        public const string itgenosr104 = "itgenosr104";

        /// <summary>
        /// Missing ribbon instance after instantiation.
        /// </summary>
        public const string itgenosr105 = "itgenosr105";

        /// <summary>
        /// Starter configuration missing in search path retrieval.
        /// </summary>
        public const string itgenosr106 = "itgenosr106";

        /// <summary>
        /// Missing arguments for assembly loading.
        /// </summary>
        public const string itgenosr107 = "itgenosr107";

        /// <summary>
        /// Missing assembly name to load.
        /// </summary>
        public const string itgenosr108 = "itgenosr108";

        /// <summary>
        /// Missing assembly name to load from search path.
        /// </summary>
        public const string itgenosr109 = "itgenosr109";

        /// <summary>
        /// Can not load assembly file.
        /// </summary>
        public const string itgenosr110 = "itgenosr110";

        /// <summary>
        /// Can not determine root directory for Office starter configuration.
        /// </summary>
        public const string itgenosr111 = "itgenosr111";

        public const string itgenosr112 = "itgenosr112";

        public const string itgenosr113 = "itgenosr113";

        public const string itgenosr114 = "itgenosr114";
    }
}
