namespace Draritix.Producer.Control.Messages;

#pragma warning disable

[System.CodeDom.Compiler.GeneratedCode("Manual", null)]
[System.Diagnostics.DebuggerNonUserCode()]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage()]
public class MessageCodes : Draritix.Producer.Windows.Forms.Messages.MessageCodes
{

    public const string itgenacm008 = "itgenacm008";

    public const string itgenacm051 = "itgenacm051";

    public const string itgenbpt001 = "itgenbpt001";

    public const string itgenbpt002 = "itgenbpt002";

    public const string itgenbpt003 = "itgenbpt003";

    public const string itgenbpt004 = "itgenbpt004";

    public const string itgencab001 = "itgencab001";

    public const string itgencab002 = "itgencab002";

    public const string itgencab003 = "itgencab003";

    public const string itgencab004 = "itgencab004";

    public const string itgencab005 = "itgencab005";

    public const string itgencab006 = "itgencab006";

    public const string itgencab007 = "itgencab007";

    public const string itgencab008 = "itgencab008";

    public const string itgencab009 = "itgencab009";

    public const string itgencab010 = "itgencab010";

    public const string itgencab011 = "itgencab011";

    public const string itgencab012 = "itgencab012";

    public const string itgencab013 = "itgencab013";

    public const string itgencab014 = "itgencab014";

    public const string itgencab015 = "itgencab015";

    public const string itgencab016 = "itgencab016";

    public const string itgencab017 = "itgencab017";

    public const string itgencab018 = "itgencab018";

    public const string itgenccb001 = "itgenccb001";

    public const string itgenccb002 = "itgenccb002";

    public const string itgenccb003 = "itgenccb003";

    public const string itgenccb004 = "itgenccb004";

    public const string itgencek001 = "itgencek001";

    public const string itgencrn001 = "itgencrn001";

    public const string itgencrn002 = "itgencrn002";

    public const string itgencrn003 = "itgencrn003";

    public const string itgencrn004 = "itgencrn004";

    public const string itgencrn005 = "itgencrn005";

    public const string itgencrn006 = "itgencrn006";

    public const string itgencrn007 = "itgencrn007";

    public const string itgencrn008 = "itgencrn008";

    public const string itgencrn009 = "itgencrn009";

    public const string itgencrn010 = "itgencrn010";

    public const string itgencrn011 = "itgencrn011";

    public const string itgencrn012 = "itgencrn012";

    public const string itgencrn013 = "itgencrn013";

    public const string itgencrn014 = "itgencrn014";

    public const string itgencrn015 = "itgencrn015";

    public const string itgencrn016 = "itgencrn016";

    public const string itgencrn017 = "itgencrn017";

    public const string itgencrn018 = "itgencrn018";

    public const string itgencrn019 = "itgencrn019";

    public const string itgencrn020 = "itgencrn020";

    public const string itgencrn021 = "itgencrn021";

    public const string itgencrn022 = "itgencrn022";

    public const string itgencrn023 = "itgencrn023";

    public const string itgencrn024 = "itgencrn024";

    public const string itgencrn025 = "itgencrn025";

    public const string itgencrn026 = "itgencrn026";

    public const string itgencrn027 = "itgencrn027";

    public const string itgencrn028 = "itgencrn028";

    public const string itgencrn029 = "itgencrn029";

    public const string itgencrn030 = "itgencrn030";

    public const string itgencrn031 = "itgencrn031";

    public const string itgencrn032 = "itgencrn032";

    public const string itgencrn033 = "itgencrn033";

    public const string itgencrn034 = "itgencrn034";

    public const string itgencrn035 = "itgencrn035";

    public const string itgencrn036 = "itgencrn036";

    public const string itgencrn037 = "itgencrn037";

    public const string itgencrn038 = "itgencrn038";

    public const string itgencrn039 = "itgencrn039";

    public const string itgencrn040 = "itgencrn040";

    public const string itgencrn041 = "itgencrn041";

    public const string itgencrn042 = "itgencrn042";

    public const string itgencrn043 = "itgencrn043";

    public const string itgencrn044 = "itgencrn044";

    public const string itgencrn045 = "itgencrn045";

    public const string itgencrn046 = "itgencrn046";

    public const string itgencrn047 = "itgencrn047";

    public const string itgencrn048 = "itgencrn048";

    public const string itgencrn049 = "itgencrn049";

    public const string itgencrn050 = "itgencrn050";

    public const string itgencrn051 = "itgencrn051";

    public const string itgencrn052 = "itgencrn052";

    public const string itgencrn053 = "itgencrn053";

    public const string itgencrn054 = "itgencrn054";

    public const string itgencrn055 = "itgencrn055";

    public const string itgencrn056 = "itgencrn056";

    public const string itgencrn057 = "itgencrn057";

    public const string itgencrn058 = "itgencrn058";

    public const string itgencrn059 = "itgencrn059";

    public const string itgencrn060 = "itgencrn060";

    public const string itgencrn061 = "itgencrn061";

    public const string itgencrn062 = "itgencrn062";

    public const string itgencrn063 = "itgencrn063";

    public const string itgencrn064 = "itgencrn064";

    public const string itgencrn065 = "itgencrn065";

    public const string itgencrn066 = "itgencrn066";

    public const string itgenicr094 = "itgenicr094";

    public const string itgenctt001 = "itgenctt001";

    public const string itgenctt002 = "itgenctt002";

    public const string itgenctt003 = "itgenctt003";

    public const string itgeneme001 = "itgeneme001";

    public const string itgenere001 = "itgenere001";

    public const string itgenere002 = "itgenere002";

    public const string itgenere003 = "itgenere003";

    public const string itgenere004 = "itgenere004";

    public const string itgenicr001 = "itgenicr001";

    public const string itgenicr002 = "itgenicr002";

    public const string itgenicr003 = "itgenicr003";

    public const string itgenicr004 = "itgenicr004";

    public const string itgenicr005 = "itgenicr005";

    public const string itgenicr006 = "itgenicr006";

    public const string itgenicr007 = "itgenicr007";

    public const string itgenicr008 = "itgenicr008";

    public const string itgenicr009 = "itgenicr009";

    public const string itgenicr010 = "itgenicr010";

    public const string itgenicr011 = "itgenicr011";

    public const string itgenicr012 = "itgenicr012";

    public const string itgenicr013 = "itgenicr013";

    public const string itgenicr014 = "itgenicr014";

    public const string itgenicr015 = "itgenicr015";

    public const string itgenicr016 = "itgenicr016";

    public const string itgenicr017 = "itgenicr017";

    public const string itgenicr018 = "itgenicr018";

    public const string itgenicr019 = "itgenicr019";

    public const string itgenicr020 = "itgenicr020";

    public const string itgenicr021 = "itgenicr021";

    public const string itgenicr022 = "itgenicr022";

    public const string itgenicr023 = "itgenicr023";

    public const string itgenicr024 = "itgenicr024";

    public const string itgenicr025 = "itgenicr025";

    public const string itgenicr026 = "itgenicr026";

    public const string itgenicr027 = "itgenicr027";

    public const string itgenicr028 = "itgenicr028";

    public const string itgenicr029 = "itgenicr029";

    public const string itgenicr030 = "itgenicr030";

    public const string itgenicr031 = "itgenicr031";

    public const string itgenicr032 = "itgenicr032";

    public const string itgenicr033 = "itgenicr033";

    public const string itgenicr061 = "itgenicr061";

    public const string itgensdf191 = "itgensdf191";

    public const string itgenuck001 = "itgenuck001";

    public const string itgenuck002 = "itgenuck002";

    public const string itgenuck003 = "itgenuck003";

    public const string itgenuck004 = "itgenuck004";

    public const string itgenuck005 = "itgenuck005";

    public const string itgenuck006 = "itgenuck006";

    public const string itgenuck007 = "itgenuck007";

    public const string itgenuck008 = "itgenuck008";

    public const string itgenuck009 = "itgenuck009";

    public const string itgenuck010 = "itgenuck010";

    public const string itgenuck011 = "itgenuck011";

    public const string itgenuck012 = "itgenuck012";

    public const string itgenuck013 = "itgenuck013";

    public const string itgenuck014 = "itgenuck014";

    public const string itgenuck015 = "itgenuck015";

    public const string itgenuck016 = "itgenuck016";

    public const string itgenuck017 = "itgenuck017";

    public const string itgenuck018 = "itgenuck018";

    public const string itgenuck019 = "itgenuck019";

    public const string itgenuck020 = "itgenuck020";

    public const string itgenuck021 = "itgenuck021";

    public const string itgenuck022 = "itgenuck022";

    public const string itgenuck023 = "itgenuck023";

    public const string itgenuck024 = "itgenuck024";

    public const string itgenuck025 = "itgenuck025";

    public const string itgenuck026 = "itgenuck026";

    public const string itgenuck027 = "itgenuck027";

    public const string itgenuck028 = "itgenuck028";

    public const string itgenuck029 = "itgenuck029";

    public const string itgenuck030 = "itgenuck030";

    public const string itgenuck031 = "itgenuck031";

    public const string itgenuck032 = "itgenuck032";

    public const string itgenuck033 = "itgenuck033";

    public const string itgenuck034 = "itgenuck034";

    public const string itgenuck035 = "itgenuck035";

    public const string itgenuck036 = "itgenuck036";

    public const string itgenuck037 = "itgenuck037";

    public const string itgenuck038 = "itgenuck038";

    public const string itgenuck039 = "itgenuck039";

    public const string itgenuck040 = "itgenuck040";

    public const string itgenuck041 = "itgenuck041";

    public const string itgenuck042 = "itgenuck042";

    public const string itgenuck043 = "itgenuck043";

    public const string itgenuck044 = "itgenuck044";

    public const string itgenuck045 = "itgenuck045";

    public const string itgenuck046 = "itgenuck046";

    public const string itgenuck047 = "itgenuck047";

    public const string itgenuck048 = "itgenuck048";

    public const string itgenuck049 = "itgenuck049";

    public const string itgenuck050 = "itgenuck050";

    public const string itgenuck051 = "itgenuck051";

    public const string itgenuck052 = "itgenuck052";

    public const string itgenuck053 = "itgenuck053";

    public const string itgenuck054 = "itgenuck054";

    public const string itgenuck055 = "itgenuck055";

    public const string itgenuck056 = "itgenuck056";

    public const string itgenuck057 = "itgenuck057";

    public const string itgenuck058 = "itgenuck058";

    public const string itgenuck059 = "itgenuck059";

    public const string itgenuck060 = "itgenuck060";

    public const string itgenuck061 = "itgenuck061";

    public const string itgenuck062 = "itgenuck062";

    public const string itgenuck063 = "itgenuck063";

    public const string itgenuck064 = "itgenuck064";

    public const string itgenuck065 = "itgenuck065";

    public const string itgenuck066 = "itgenuck066";

    public const string itgenuck067 = "itgenuck067";

    public const string itgenuck068 = "itgenuck068";

    public const string itgenuck069 = "itgenuck069";

    public const string itgenuck070 = "itgenuck070";

    public const string itgenuck071 = "itgenuck071";

    public const string itgenuck072 = "itgenuck072";

    public const string itgenuck073 = "itgenuck073";

    public const string itgenuck074 = "itgenuck074";

    public const string itgenuck075 = "itgenuck075";

    public const string itgenuck076 = "itgenuck076";

    public const string itgenuck077 = "itgenuck077";

    public const string itgenuck078 = "itgenuck078";

    public const string itgenuck079 = "itgenuck079";

    public const string itgenuck080 = "itgenuck080";

    public const string itgenuck081 = "itgenuck081";

    public const string itgenuck082 = "itgenuck082";

    public const string itgenuck083 = "itgenuck083";

    public const string itgenuck084 = "itgenuck084";

    public const string itgenuck085 = "itgenuck085";

    public const string itgenuck086 = "itgenuck086";

    public const string itgenuck087 = "itgenuck087";

    public const string itgenuck088 = "itgenuck088";

    public const string itgenuck089 = "itgenuck089";

    public const string itgenuck090 = "itgenuck090";

    public const string itgenuck091 = "itgenuck091";

    public const string itgenuck092 = "itgenuck092";

    public const string itgenuck093 = "itgenuck093";

    public const string itgenuck094 = "itgenuck094";

    public const string itgenuck095 = "itgenuck095";

    public const string itgenuck096 = "itgenuck096";

    public const string itgenuck097 = "itgenuck097";

    public const string itgenuck098 = "itgenuck098";

    public const string itgenuck099 = "itgenuck099";

    public const string itgenuck100 = "itgenuck100";

    public const string itgenuck101 = "itgenuck101";

    public const string itgenuck102 = "itgenuck102";

    public const string itgenuck103 = "itgenuck103";

    public const string itgenuck104 = "itgenuck104";

    public const string itgenuck105 = "itgenuck105";

    public const string itgenuck106 = "itgenuck106";

    public const string itgenuck107 = "itgenuck107";

    public const string itgenuck108 = "itgenuck108";

    public const string itgenuck109 = "itgenuck109";

    public const string itgenuck110 = "itgenuck110";

    public const string itgenuck111 = "itgenuck111";

    public const string itgenuck112 = "itgenuck112";

    public const string itgenuck113 = "itgenuck113";

    public const string itgenuck114 = "itgenuck114";

    public const string itgenuck115 = "itgenuck115";

    public const string itgenuck116 = "itgenuck116";

    public const string itgenuck117 = "itgenuck117";

    public const string itgenuck118 = "itgenuck118";

    public const string itgenuck119 = "itgenuck119";

    public const string itgenuck120 = "itgenuck120";

    public const string itgenuck121 = "itgenuck121";

    public const string itgenuck122 = "itgenuck122";

    public const string itgenuck123 = "itgenuck123";

    public const string itgenuck124 = "itgenuck124";

    public const string itgenuck125 = "itgenuck125";

    public const string itgenuck126 = "itgenuck126";

    public const string itgenuck127 = "itgenuck127";

    public const string itgenuck128 = "itgenuck128";

    public const string itgenuck129 = "itgenuck129";

    public const string itgenuck130 = "itgenuck130";

    public const string itgenuck131 = "itgenuck131";

    public const string itgenuck132 = "itgenuck132";

    public const string itgenuck133 = "itgenuck133";

    public const string itgenuck134 = "itgenuck134";

    public const string itgenuck135 = "itgenuck135";

    public const string itgenuck136 = "itgenuck136";

    public const string itgenuck137 = "itgenuck137";

    public const string itgenuck138 = "itgenuck138";

    public const string itgenuck139 = "itgenuck139";

    public const string itgenuck140 = "itgenuck140";

    public const string itgenuck141 = "itgenuck141";

    public const string itgenuck142 = "itgenuck142";

    public const string itgenuck143 = "itgenuck143";

    public const string itgenuck144 = "itgenuck144";

    public const string itgenuck145 = "itgenuck145";

    public const string itgenuck146 = "itgenuck146";

    public const string itgenuck147 = "itgenuck147";

    public const string itgenuck148 = "itgenuck148";

    public const string itgenuck149 = "itgenuck149";

    public const string itgenuck150 = "itgenuck150";

    public const string itgenuck151 = "itgenuck151";

    public const string itgenuck152 = "itgenuck152";

    public const string itgenuck153 = "itgenuck153";

    public const string itgenuck154 = "itgenuck154";

    public const string itgenuck155 = "itgenuck155";

    public const string itgenuck156 = "itgenuck156";

    public const string itgenuck157 = "itgenuck157";

    public const string itgenuck158 = "itgenuck158";

    public const string itgenuck159 = "itgenuck159";

    public const string itgenuck160 = "itgenuck160";

    public const string itgenuck161 = "itgenuck161";

    public const string itgenuck162 = "itgenuck162";

    public const string itgenuck163 = "itgenuck163";

    public const string itgenuck164 = "itgenuck164";

    public const string itgenuck165 = "itgenuck165";

    public const string itgenuck166 = "itgenuck166";

    public const string itgenuck167 = "itgenuck167";

    public const string itgenuck168 = "itgenuck168";

    public const string itgenuck169 = "itgenuck169";

    public const string itgenuck170 = "itgenuck170";

    public const string itgenuck171 = "itgenuck171";

    public const string itgenuck172 = "itgenuck172";

    public const string itgenuck173 = "itgenuck173";

    public const string itgenuck174 = "itgenuck174";

    public const string itgenuck175 = "itgenuck175";

    public const string itgenuck176 = "itgenuck176";

    public const string itgenuck177 = "itgenuck177";

    public const string itgenuck178 = "itgenuck178";

    public const string itgenuck179 = "itgenuck179";

    public const string itgenuck180 = "itgenuck180";

    public const string itgenuck181 = "itgenuck181";

    public const string itgenuck182 = "itgenuck182";

    public const string itgenuck183 = "itgenuck183";

    public const string itgenuck184 = "itgenuck184";

    public const string itgenuck185 = "itgenuck185";

    public const string itgenuck186 = "itgenuck186";

    public const string itgenuck187 = "itgenuck187";

    public const string itgenuck188 = "itgenuck188";

    public const string itgenuck189 = "itgenuck189";

    public const string itgenuck190 = "itgenuck190";

    public const string itgenuck191 = "itgenuck191";

    public const string itgenuck192 = "itgenuck192";

    public const string itgenuck193 = "itgenuck193";

    public const string itgenuck194 = "itgenuck194";

    public const string itgenuck195 = "itgenuck195";

    public const string itgenuck196 = "itgenuck196";

    public const string itgenuck197 = "itgenuck197";

    public const string itgenuck198 = "itgenuck198";

    public const string itgenuck199 = "itgenuck199";

    public const string itgenuck200 = "itgenuck200";

    public const string itgenuck201 = "itgenuck201";

    public const string itgenuck202 = "itgenuck202";

    public const string itgenuck203 = "itgenuck203";

    public const string itgenuck204 = "itgenuck204";

    public const string itgenuck205 = "itgenuck205";

    public const string itgenuck206 = "itgenuck206";

    public const string itgenuck207 = "itgenuck207";

    public const string itgenuck208 = "itgenuck208";

    public const string itgenuck209 = "itgenuck209";

    public const string itgenuck210 = "itgenuck210";

    public const string itgenuck211 = "itgenuck211";

    public const string itgenuck212 = "itgenuck212";

    public const string itgenuck213 = "itgenuck213";

    public const string itgenuck214 = "itgenuck214";

    public const string itgenuck215 = "itgenuck215";

    public const string itgenuck216 = "itgenuck216";

    public const string itgenuck217 = "itgenuck217";

    public const string itgenuck218 = "itgenuck218";

    public const string itgenuck219 = "itgenuck219";

    public const string itgenuck220 = "itgenuck220";

    public const string itgenuck221 = "itgenuck221";

    public const string itgenuck222 = "itgenuck222";

    public const string itgenuck223 = "itgenuck223";

    public const string itgenuck224 = "itgenuck224";

    public const string itgenuck225 = "itgenuck225";

    public const string itgenuck226 = "itgenuck226";

    public const string itgenuck227 = "itgenuck227";

    public const string itgenuck228 = "itgenuck228";

    public const string itgenuck229 = "itgenuck229";

    public const string itgenuck230 = "itgenuck230";

    public const string itgenuck231 = "itgenuck231";

    public const string itgenuck232 = "itgenuck232";

    public const string itgenuck233 = "itgenuck233";

    public const string itgenuck234 = "itgenuck234";

    public const string itgenuck235 = "itgenuck235";

    public const string itgenuck236 = "itgenuck236";

    public const string itgenuck237 = "itgenuck237";

    public const string itgenuck238 = "itgenuck238";

    public const string itgenuck239 = "itgenuck239";

    public const string itgenuck240 = "itgenuck240";

    public const string itgenuck241 = "itgenuck241";

    public const string itgenuck242 = "itgenuck242";

    public const string itgenuck243 = "itgenuck243";

    public const string itgenuck244 = "itgenuck244";

    public const string itgenuck245 = "itgenuck245";

    public const string itgenuck246 = "itgenuck246";

    public const string itgenuck247 = "itgenuck247";

    public const string itgenuck248 = "itgenuck248";

    public const string itgenuck249 = "itgenuck249";

    public const string itgenuck250 = "itgenuck250";

    public const string itgenuck251 = "itgenuck251";

    public const string itgenuck252 = "itgenuck252";

    public const string itgenuck253 = "itgenuck253";

    public const string itgenuck254 = "itgenuck254";

    public const string itgenuck255 = "itgenuck255";

    public const string itgenuck256 = "itgenuck256";

    public const string itgenuck257 = "itgenuck257";

    public const string itgenuck261 = "itgenuck261";

    public const string itgenuck262 = "itgenuck262";

    public const string itgenuck263 = "itgenuck263";

    public const string itgenuck264 = "itgenuck264";

    public const string itgenuct001 = "itgenuct001";

    public const string itgenuct002 = "itgenuct002";

    public const string itgenuct003 = "itgenuct003";

    public const string itgenuct004 = "itgenuct004";

    public const string itgenuct005 = "itgenuct005";

    public const string itgenuct006 = "itgenuct006";

    public const string itgenuct007 = "itgenuct007";

    public const string itgenuct008 = "itgenuct008";

    public const string itgenuct009 = "itgenuct009";

    public const string itgenuct010 = "itgenuct010";

    public const string itgenuct011 = "itgenuct011";

    public const string itgenuct012 = "itgenuct012";

    public const string itgenuct013 = "itgenuct013";

    public const string itgenuct014 = "itgenuct014";

    public const string itgenuct015 = "itgenuct015";

    public const string itgenuct016 = "itgenuct016";

    public const string itgenuct017 = "itgenuct017";

    public const string itgenuct018 = "itgenuct018";

    public const string itgenuct019 = "itgenuct019";

    public const string itgenuct020 = "itgenuct020";

    public const string itgenuct021 = "itgenuct021";

    public const string itgenuct022 = "itgenuct022";

    public const string itgenuct023 = "itgenuct023";

    public const string itgenuct024 = "itgenuct024";

    public const string itgenuct025 = "itgenuct025";

    public const string itgenuct026 = "itgenuct026";

    public const string itgenuct027 = "itgenuct027";

    public const string itgenuct028 = "itgenuct028";

    public const string itgenuct029 = "itgenuct029";

    public const string itgenuct030 = "itgenuct030";

    public const string itgenuct031 = "itgenuct031";

    public const string itgenuct032 = "itgenuct032";

    public const string itgenuct033 = "itgenuct033";

    public const string itgenuct034 = "itgenuct034";

    public const string itgenuct035 = "itgenuct035";

    public const string itgenuct036 = "itgenuct036";

    public const string itgenuct037 = "itgenuct037";

    public const string itgenuct038 = "itgenuct038";

    public const string itgenuct039 = "itgenuct039";

    public const string itgenuct040 = "itgenuct040";

    public const string itgenuct041 = "itgenuct041";

    public const string itgenuct042 = "itgenuct042";

    public const string itgenuct043 = "itgenuct043";

    public const string itgenuct044 = "itgenuct044";

    public const string itgenuct045 = "itgenuct045";

    public const string itgenuct046 = "itgenuct046";

    public const string itgenuct047 = "itgenuct047";

    public const string itgenuct048 = "itgenuct048";

    public const string itgenuct049 = "itgenuct049";

    public const string itgenuct050 = "itgenuct050";

    public const string itgenuct051 = "itgenuct051";

    public const string itgenuct052 = "itgenuct052";

    public const string itgenuct053 = "itgenuct053";

    public const string itgenuct054 = "itgenuct054";

    public const string itgenuct055 = "itgenuct055";

    public const string itgenuct056 = "itgenuct056";

    public const string itgenuct057 = "itgenuct057";

    public const string itgenuct058 = "itgenuct058";

    public const string itgenuct059 = "itgenuct059";

    public const string itgenuct060 = "itgenuct060";

    public const string itgenuct061 = "itgenuct061";

    public const string itgenuct062 = "itgenuct062";

    public const string itgenuct063 = "itgenuct063";

    public const string itgenuct064 = "itgenuct064";

    public const string itgenuct065 = "itgenuct065";

    public const string itgenuct066 = "itgenuct066";

    public const string itgenuct067 = "itgenuct067";

    public const string itgenuct068 = "itgenuct068";

    public const string itgenuct069 = "itgenuct069";

    public const string itgenuct070 = "itgenuct070";

    public const string itgenuct071 = "itgenuct071";

    public const string itgenuct072 = "itgenuct072";

    public const string itgenuct073 = "itgenuct073";

    public const string itgenuct074 = "itgenuct074";

    public const string itgenuct075 = "itgenuct075";

    public const string itgenuct076 = "itgenuct076";

    public const string itgenuct077 = "itgenuct077";

    public const string itgenuct078 = "itgenuct078";

    public const string itgenuct079 = "itgenuct079";

    public const string itgenuct080 = "itgenuct080";

    public const string itgenuct081 = "itgenuct081";

    public const string itgenuct082 = "itgenuct082";

    public const string itgenuct083 = "itgenuct083";

    public const string itgenuct084 = "itgenuct084";

    public const string itgenuct085 = "itgenuct085";

    public const string itgenuct086 = "itgenuct086";

    public const string itgenuct087 = "itgenuct087";

    public const string itgenuct088 = "itgenuct088";

    public const string itgenuct089 = "itgenuct089";

    public const string itgenuct090 = "itgenuct090";

    public const string itgenuct091 = "itgenuct091";

    public const string itgenuct092 = "itgenuct092";

    public const string itgenuct093 = "itgenuct093";

    public const string itgenuct094 = "itgenuct094";

    public const string itgenuct095 = "itgenuct095";

    public const string itgenuct096 = "itgenuct096";

    public const string itgenuct097 = "itgenuct097";

    public const string itgenuct098 = "itgenuct098";

    public const string itgenuct099 = "itgenuct099";

    public const string itgenuct100 = "itgenuct100";

    public const string itgenuct101 = "itgenuct101";

    public const string itgenuct102 = "itgenuct102";

    public const string itgenuct103 = "itgenuct103";

    public const string itgenuct104 = "itgenuct104";

    public const string itgenuct105 = "itgenuct105";

    public const string itgenuct106 = "itgenuct106";

    public const string itgenuct107 = "itgenuct107";

    public const string itgenuct108 = "itgenuct108";

    public const string itgenuct109 = "itgenuct109";

    public const string itgenuct110 = "itgenuct110";

    public const string itgenuct111 = "itgenuct111";

    public const string itgenuct112 = "itgenuct112";

    public const string itgenuct113 = "itgenuct113";

    public const string itgenuct114 = "itgenuct114";

    public const string itgenuct115 = "itgenuct115";

    public const string itgenuct116 = "itgenuct116";

    public const string itgenuct117 = "itgenuct117";

    public const string itgenuct118 = "itgenuct118";

    public const string itgenuct119 = "itgenuct119";

    public const string itgenuct120 = "itgenuct120";

    public const string itgenuct121 = "itgenuct121";

    public const string itgenuct122 = "itgenuct122";

    public const string itgenuct123 = "itgenuct123";

    public const string itgenuct124 = "itgenuct124";

    public const string itgenuct125 = "itgenuct125";

    public const string itgenuct126 = "itgenuct126";

    public const string itgenuct127 = "itgenuct127";

    public const string itgenuct128 = "itgenuct128";

    public const string itgenuct129 = "itgenuct129";

    public const string itgenuct130 = "itgenuct130";

    public const string itgenuct131 = "itgenuct131";

    public const string itgenuct132 = "itgenuct132";

    public const string itgenuct133 = "itgenuct133";

    public const string itgenuct134 = "itgenuct134";

    public const string itgenuct135 = "itgenuct135";

    public const string itgenuct136 = "itgenuct136";

    public const string itgenuct137 = "itgenuct137";

    public const string itgenuct138 = "itgenuct138";

    public const string itgenuct139 = "itgenuct139";

    public const string itgenuct140 = "itgenuct140";

    public const string itgenuct141 = "itgenuct141";

    public const string itgenuct142 = "itgenuct142";

    public const string itgenuct143 = "itgenuct143";

    public const string itgenuct144 = "itgenuct144";

    public const string itgenuct145 = "itgenuct145";

    public const string itgenuct146 = "itgenuct146";

    public const string itgenuct147 = "itgenuct147";

    public const string itgenuct148 = "itgenuct148";

    public const string itgenuct149 = "itgenuct149";

    public const string itgenuct150 = "itgenuct150";

    public const string itgenuct151 = "itgenuct151";

    public const string itgenuct152 = "itgenuct152";

    public const string itgenuct153 = "itgenuct153";

    public const string itgenuct154 = "itgenuct154";

    public const string itgenuct155 = "itgenuct155";

    public const string itgenuct156 = "itgenuct156";

    public const string itgenuct157 = "itgenuct157";

    public const string itgenuct158 = "itgenuct158";

    public const string itgenuct159 = "itgenuct159";

    public const string itgenuct160 = "itgenuct160";

    public const string itgenuct161 = "itgenuct161";

    public const string itgenuct162 = "itgenuct162";

    public const string itgenuct163 = "itgenuct163";

    public const string itgenuct164 = "itgenuct164";

    public const string itgenuct165 = "itgenuct165";

    public const string itgenuct166 = "itgenuct166";

    public const string itgenuct167 = "itgenuct167";

    public const string itgenuct168 = "itgenuct168";

    public const string itgenuct169 = "itgenuct169";

    public const string itgenuct170 = "itgenuct170";

    public const string itgenuct171 = "itgenuct171";

    public const string itgenuct172 = "itgenuct172";

    public const string itgenuct173 = "itgenuct173";

    public const string itgenuct174 = "itgenuct174";

    public const string itgenuct175 = "itgenuct175";

    public const string itgenuct176 = "itgenuct176";

    public const string itgenuct177 = "itgenuct177";

    public const string itgenuct178 = "itgenuct178";

    public const string itgenuct179 = "itgenuct179";

    public const string itgenuct180 = "itgenuct180";

    public const string itgenuct181 = "itgenuct181";

    public const string itgenuct182 = "itgenuct182";

    public const string itgenuct183 = "itgenuct183";

    public const string itgenuct184 = "itgenuct184";

    public const string itgenuct185 = "itgenuct185";

    public const string itgenuct186 = "itgenuct186";

    public const string itgenuct187 = "itgenuct187";

    public const string itgenuct188 = "itgenuct188";

    public const string itgenuct189 = "itgenuct189";

    public const string itgenuct190 = "itgenuct190";

    public const string itgenuct191 = "itgenuct191";

    public const string itgenuct192 = "itgenuct192";

    public const string itgenuct193 = "itgenuct193";

    public const string itgenuct194 = "itgenuct194";

    public const string itgenuct195 = "itgenuct195";

    public const string itgenuct196 = "itgenuct196";

    public const string itgenuct197 = "itgenuct197";

    public const string itgenuct198 = "itgenuct198";

    public const string itgenuct199 = "itgenuct199";

    public const string itgenuct200 = "itgenuct200";

    public const string itgenuct201 = "itgenuct201";

    public const string itgenuct202 = "itgenuct202";

    public const string itgenuct203 = "itgenuct203";

    public const string itgenuct204 = "itgenuct204";

    public const string itgenuct205 = "itgenuct205";

    public const string itgenuct206 = "itgenuct206";

    public const string itgenuct207 = "itgenuct207";

    public const string itgenuct208 = "itgenuct208";

    public const string itgenuct209 = "itgenuct209";

    public const string itgenuct210 = "itgenuct210";

    public const string itgenuct211 = "itgenuct211";

    public const string itgenuct212 = "itgenuct212";

    public const string itgenuct213 = "itgenuct213";

    public const string itgenuct214 = "itgenuct214";

    public const string itgenuct215 = "itgenuct215";

    public const string itgenuct216 = "itgenuct216";

    public const string itgenuct217 = "itgenuct217";

    public const string itgenuct218 = "itgenuct218";

    public const string itgenuct219 = "itgenuct219";

    public const string itgenuct220 = "itgenuct220";

    public const string itgenuct221 = "itgenuct221";

    public const string itgenuct222 = "itgenuct222";

    public const string itgenuct223 = "itgenuct223";

    public const string itgenuct224 = "itgenuct224";

    public const string itgenuct225 = "itgenuct225";

    public const string itgenuct226 = "itgenuct226";

    public const string itgenuct227 = "itgenuct227";

    public const string itgenuct228 = "itgenuct228";

    public const string itgenuct229 = "itgenuct229";

    public const string itgenuct230 = "itgenuct230";

    public const string itgenuct231 = "itgenuct231";

    public const string itgenuct232 = "itgenuct232";

    public const string itgenuct233 = "itgenuct233";

    public const string itgenuct234 = "itgenuct234";

    public const string itgenuct235 = "itgenuct235";

    public const string itgenuct236 = "itgenuct236";

    public const string itgenuct237 = "itgenuct237";

    public const string itgenuct238 = "itgenuct238";

    public const string itgenuct239 = "itgenuct239";

    public const string itgenuct240 = "itgenuct240";

    public const string itgenuct241 = "itgenuct241";

    public const string itgenuct242 = "itgenuct242";

    public const string itgenuct243 = "itgenuct243";

    public const string itgenuct244 = "itgenuct244";

    public const string itgenuct245 = "itgenuct245";

    public const string itgenuct246 = "itgenuct246";

    public const string itgenuct247 = "itgenuct247";

    public const string itgenuct248 = "itgenuct248";

    public const string itgenuct249 = "itgenuct249";

    public const string itgenuct250 = "itgenuct250";

    public const string itgenuct251 = "itgenuct251";

    public const string itgenuct252 = "itgenuct252";

    public const string itgenuct253 = "itgenuct253";

    public const string itgenuct254 = "itgenuct254";

    public const string itgenuct255 = "itgenuct255";

    public const string itgenuct256 = "itgenuct256";

    public const string itgenuct257 = "itgenuct257";

    public const string itgenuct258 = "itgenuct258";

    public const string itgenuct259 = "itgenuct259";

    public const string itgenuct260 = "itgenuct260";

    public const string itgenuct261 = "itgenuct261";

    public const string itgenuct262 = "itgenuct262";

    public const string itgenuct263 = "itgenuct263";

    public const string itgenuct264 = "itgenuct264";

    public const string itgenuct265 = "itgenuct265";

    public const string itgenuct266 = "itgenuct266";

    public const string itgenuct267 = "itgenuct267";

    public const string itgenuct268 = "itgenuct268";

    public const string itgenuct269 = "itgenuct269";

    public const string itgenuct270 = "itgenuct270";

    public const string itgenuct271 = "itgenuct271";

    public const string itgenuct272 = "itgenuct272";

    public const string itgenuct273 = "itgenuct273";

    public const string itgenuct274 = "itgenuct274";

    public const string itgenuct275 = "itgenuct275";

    public const string itgenuct276 = "itgenuct276";

    public const string itgenuct277 = "itgenuct277";

    public const string itgenuct278 = "itgenuct278";

    public const string itgenuct279 = "itgenuct279";

    public const string itgenuct280 = "itgenuct280";

    public const string itgenuct281 = "itgenuct281";

    public const string itgenuct282 = "itgenuct282";

    public const string itgenuct283 = "itgenuct283";

    public const string itgenuct284 = "itgenuct284";

    public const string itgenuct285 = "itgenuct285";

    public const string itgenuct286 = "itgenuct286";

    public const string itgenuct287 = "itgenuct287";

    public const string itgenuct288 = "itgenuct288";

    public const string itgenuct289 = "itgenuct289";

    public const string itgenuct290 = "itgenuct290";

    public const string itgenuct291 = "itgenuct291";

    public const string itgenuct292 = "itgenuct292";

    public const string itgenuct293 = "itgenuct293";

    public const string itgenuct294 = "itgenuct294";

    public const string itgenuct295 = "itgenuct295";

    public const string itgenuct296 = "itgenuct296";

    public const string itgenuct297 = "itgenuct297";

    public const string itgenuct298 = "itgenuct298";

    public const string itgenuct299 = "itgenuct299";

    public const string itgenuct300 = "itgenuct300";

    public const string itgenuct301 = "itgenuct301";

    public const string itgenuct302 = "itgenuct302";

    public const string itgenuct303 = "itgenuct303";

    public const string itgenuct304 = "itgenuct304";

    public const string itgenuct305 = "itgenuct305";

    public const string itgenuct306 = "itgenuct306";

    public const string itgenuct307 = "itgenuct307";

    public const string itgenuct308 = "itgenuct308";

    public const string itgenuct309 = "itgenuct309";

    public const string itgenuct310 = "itgenuct310";

    public const string itgenuct311 = "itgenuct311";

    public const string itgenuct312 = "itgenuct312";

    public const string itgenuct313 = "itgenuct313";

    public const string itgenuct314 = "itgenuct314";

    public const string itgenuct315 = "itgenuct315";

    public const string itgenuct316 = "itgenuct316";

    public const string itgenuct317 = "itgenuct317";

    public const string itgenuct318 = "itgenuct318";

    public const string itgenuct319 = "itgenuct319";

    public const string itgenuct320 = "itgenuct320";

    public const string itgenuct321 = "itgenuct321";

    public const string itgenuct322 = "itgenuct322";

    public const string itgenuct323 = "itgenuct323";

    public const string itgenuct324 = "itgenuct324";

    public const string itgenuct325 = "itgenuct325";

    public const string itgenuct326 = "itgenuct326";

    public const string itgenuct327 = "itgenuct327";

    public const string itgenuct328 = "itgenuct328";

    public const string itgenuct329 = "itgenuct329";

    public const string itgenuct330 = "itgenuct330";

    public const string itgenuct331 = "itgenuct331";

    public const string itgenuct332 = "itgenuct332";

    public const string itgenuct333 = "itgenuct333";

    public const string itgenuct334 = "itgenuct334";

    public const string itgenuct335 = "itgenuct335";

    public const string itgenuct336 = "itgenuct336";

    public const string itgenuct339 = "itgenuct339";

    public const string itgenude001 = "itgenude001";

    public const string itgenude002 = "itgenude002";

    public const string itgenude003 = "itgenude003";

    public const string itgenude004 = "itgenude004";

    public const string itgenude005 = "itgenude005";

    public const string itgenude006 = "itgenude006";

    public const string itgenude007 = "itgenude007";

    public const string itgenude008 = "itgenude008";

    public const string itgenude009 = "itgenude009";

    public const string itgenude010 = "itgenude010";

    public const string itgenude011 = "itgenude011";

    public const string itgenude012 = "itgenude012";

    public const string itgenude013 = "itgenude013";

    public const string itgenude014 = "itgenude014";

    public const string itgenude015 = "itgenude015";

    public const string itgenude016 = "itgenude016";

    public const string itgenude017 = "itgenude017";

    public const string itgenude018 = "itgenude018";

    public const string itgenude019 = "itgenude019";

    public const string itgenude020 = "itgenude020";

    public const string itgenude021 = "itgenude021";

    public const string itgenude022 = "itgenude022";

    public const string itgenude023 = "itgenude023";

    public const string itgenude024 = "itgenude024";

    public const string itgenude025 = "itgenude025";

    public const string itgenude026 = "itgenude026";

    public const string itgenude027 = "itgenude027";

    public const string itgenude028 = "itgenude028";

    public const string itgenude029 = "itgenude029";

    public const string itgenude030 = "itgenude030";

    public const string itgenude031 = "itgenude031";

    public const string itgenude032 = "itgenude032";

    public const string itgenude033 = "itgenude033";

    public const string itgenude034 = "itgenude034";

    public const string itgenude035 = "itgenude035";

    public const string itgenude036 = "itgenude036";

    public const string itgenude037 = "itgenude037";

    public const string itgenude038 = "itgenude038";

    public const string itgenude039 = "itgenude039";

    public const string itgenude040 = "itgenude040";

    public const string itgenude041 = "itgenude041";

    public const string itgenude042 = "itgenude042";

    public const string itgenude043 = "itgenude043";

    public const string itgenude044 = "itgenude044";

    public const string itgenude045 = "itgenude045";

    public const string itgenude046 = "itgenude046";

    public const string itgenude047 = "itgenude047";

    public const string itgenude048 = "itgenude048";

    public const string itgenude049 = "itgenude049";

    public const string itgenude050 = "itgenude050";

    public const string itgenude051 = "itgenude051";

    public const string itgenude052 = "itgenude052";

    public const string itgenude053 = "itgenude053";

    public const string itgenude054 = "itgenude054";

    public const string itgenude055 = "itgenude055";

    public const string itgenude056 = "itgenude056";

    public const string itgenude057 = "itgenude057";

    public const string itgenude058 = "itgenude058";

    public const string itgenude059 = "itgenude059";

    public const string itgenude060 = "itgenude060";

    public const string itgenude061 = "itgenude061";

    public const string itgenude062 = "itgenude062";

    public const string itgenude063 = "itgenude063";

    public const string itgenude064 = "itgenude064";

    public const string itgenude065 = "itgenude065";

    public const string itgenude066 = "itgenude066";

    public const string itgenude067 = "itgenude067";

    public const string itgenude068 = "itgenude068";

    public const string itgenude069 = "itgenude069";

    public const string itgenude070 = "itgenude070";

    public const string itgenude071 = "itgenude071";

    public const string itgenuoo001 = "itgenuoo001";

    // the codes that Utility names and that no list held
    public const string itgenlic326 = "itgenlic326";

    public const string itgenlic329 = "itgenlic329";

    public const string itgenuty460 = "itgenuty460";

    public const string itgenuty461 = "itgenuty461";
}
