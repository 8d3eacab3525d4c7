/*
 * Declares a flat catalogue of string message codes as public constants on a class that extends
 * the Draritix.Data.Messages.MessageCodes base, so callers can reach these codes and any static
 * members the base exposes through one type name. Each constant's value repeats its own identifier
 * text. The codes fall into groups named by a three-letter segment after the shared "itgen"
 * prefix, each numbered with three digits. Nothing here runs at run time: there are no methods, no
 * mutable state and no initialization order. The String spelling used for every field binds to
 * System.String through the using directive on this line.
 */
using System;
using Draritix.Data.Messages;

// ReSharper disable once CheckNamespace
namespace Microsoft.Data.Tools.TdsLib.Messages
{
    /// <summary>
    /// The base type is written fully qualified because, inside this namespace, the bare name
    /// MessageCodes resolves to this class itself, which would make the class its own base and fail
    /// to compile. The class is neither static nor sealed, so another class can extend it the same
    /// way to add further codes. A constant here whose name matches a base member hides that member
    /// with a compiler warning rather than an error.
    /// </summary>
    public class MessageCodes : Draritix.Data.Messages.MessageCodes
    {
        /// <summary>
        /// Every member is a const, so it is implicitly static and read as MessageCodes.itgenahr101
        /// with no instance. The compiler copies the literal into each referencing assembly, so a
        /// changed value here reaches other assemblies only after they are rebuilt. The ahr group
        /// runs unbroken from 101 to 223, which is 123 constants, since 223 - 101 + 1 = 123.
        /// </summary>
        public const String itgenahr101 = "itgenahr101";
        /// <summary>
        /// Because these are compile-time constants, they can serve as case labels in a switch over
        /// a code string and as attribute arguments, where static readonly fields would be
        /// rejected.
        /// </summary>
        public const String itgenahr102 = "itgenahr102";
        /// <summary>
        /// Each value equals its identifier, and C# rejects two members of one class with the same
        /// name, so no two constants declared in this class share a value. A new entry keeps that
        /// property only if its text is also its exact name. For example, itgenahr999 =
        /// "itgenahr998" would duplicate the value of any constant named itgenahr998.
        /// </summary>
        public const String itgenahr103 = "itgenahr103";
        public const String itgenahr104 = "itgenahr104";
        public const String itgenahr105 = "itgenahr105";
        public const String itgenahr106 = "itgenahr106";
        public const String itgenahr107 = "itgenahr107";
        public const String itgenahr108 = "itgenahr108";
        public const String itgenahr109 = "itgenahr109";
        public const String itgenahr110 = "itgenahr110";
        public const String itgenahr111 = "itgenahr111";
        public const String itgenahr112 = "itgenahr112";
        public const String itgenahr113 = "itgenahr113";
        public const String itgenahr114 = "itgenahr114";
        public const String itgenahr115 = "itgenahr115";
        public const String itgenahr116 = "itgenahr116";
        public const String itgenahr117 = "itgenahr117";
        public const String itgenahr118 = "itgenahr118";
        public const String itgenahr119 = "itgenahr119";
        public const String itgenahr120 = "itgenahr120";
        public const String itgenahr121 = "itgenahr121";
        public const String itgenahr122 = "itgenahr122";
        public const String itgenahr123 = "itgenahr123";
        public const String itgenahr124 = "itgenahr124";
        public const String itgenahr125 = "itgenahr125";
        public const String itgenahr126 = "itgenahr126";
        public const String itgenahr127 = "itgenahr127";
        public const String itgenahr128 = "itgenahr128";
        public const String itgenahr129 = "itgenahr129";
        public const String itgenahr130 = "itgenahr130";
        public const String itgenahr131 = "itgenahr131";
        public const String itgenahr132 = "itgenahr132";
        public const String itgenahr133 = "itgenahr133";
        public const String itgenahr134 = "itgenahr134";
        public const String itgenahr135 = "itgenahr135";
        public const String itgenahr136 = "itgenahr136";
        public const String itgenahr137 = "itgenahr137";
        public const String itgenahr138 = "itgenahr138";
        public const String itgenahr139 = "itgenahr139";
        public const String itgenahr140 = "itgenahr140";
        public const String itgenahr141 = "itgenahr141";
        public const String itgenahr142 = "itgenahr142";
        public const String itgenahr143 = "itgenahr143";
        public const String itgenahr144 = "itgenahr144";
        public const String itgenahr145 = "itgenahr145";
        public const String itgenahr146 = "itgenahr146";
        public const String itgenahr147 = "itgenahr147";
        public const String itgenahr148 = "itgenahr148";
        public const String itgenahr149 = "itgenahr149";
        public const String itgenahr150 = "itgenahr150";
        public const String itgenahr151 = "itgenahr151";
        public const String itgenahr152 = "itgenahr152";
        public const String itgenahr153 = "itgenahr153";
        public const String itgenahr154 = "itgenahr154";
        public const String itgenahr155 = "itgenahr155";
        public const String itgenahr156 = "itgenahr156";
        public const String itgenahr157 = "itgenahr157";
        public const String itgenahr158 = "itgenahr158";
        public const String itgenahr159 = "itgenahr159";
        public const String itgenahr160 = "itgenahr160";
        public const String itgenahr161 = "itgenahr161";
        public const String itgenahr162 = "itgenahr162";
        public const String itgenahr163 = "itgenahr163";
        public const String itgenahr164 = "itgenahr164";
        public const String itgenahr165 = "itgenahr165";
        public const String itgenahr166 = "itgenahr166";
        public const String itgenahr167 = "itgenahr167";
        public const String itgenahr168 = "itgenahr168";
        public const String itgenahr169 = "itgenahr169";
        public const String itgenahr170 = "itgenahr170";
        public const String itgenahr171 = "itgenahr171";
        public const String itgenahr172 = "itgenahr172";
        public const String itgenahr173 = "itgenahr173";
        public const String itgenahr174 = "itgenahr174";
        public const String itgenahr175 = "itgenahr175";
        public const String itgenahr176 = "itgenahr176";
        public const String itgenahr177 = "itgenahr177";
        public const String itgenahr178 = "itgenahr178";
        public const String itgenahr179 = "itgenahr179";
        public const String itgenahr180 = "itgenahr180";
        public const String itgenahr181 = "itgenahr181";
        public const String itgenahr182 = "itgenahr182";
        public const String itgenahr183 = "itgenahr183";
        public const String itgenahr184 = "itgenahr184";
        public const String itgenahr185 = "itgenahr185";
        public const String itgenahr186 = "itgenahr186";
        public const String itgenahr187 = "itgenahr187";
        public const String itgenahr188 = "itgenahr188";
        public const String itgenahr189 = "itgenahr189";
        public const String itgenahr190 = "itgenahr190";
        public const String itgenahr191 = "itgenahr191";
        public const String itgenahr192 = "itgenahr192";
        public const String itgenahr193 = "itgenahr193";
        public const String itgenahr194 = "itgenahr194";
        public const String itgenahr195 = "itgenahr195";
        public const String itgenahr196 = "itgenahr196";
        public const String itgenahr197 = "itgenahr197";
        public const String itgenahr198 = "itgenahr198";
        public const String itgenahr199 = "itgenahr199";
        public const String itgenahr200 = "itgenahr200";
        public const String itgenahr201 = "itgenahr201";
        public const String itgenahr202 = "itgenahr202";
        public const String itgenahr203 = "itgenahr203";
        public const String itgenahr204 = "itgenahr204";
        public const String itgenahr205 = "itgenahr205";
        public const String itgenahr206 = "itgenahr206";
        public const String itgenahr207 = "itgenahr207";
        public const String itgenahr208 = "itgenahr208";
        public const String itgenahr209 = "itgenahr209";
        public const String itgenahr210 = "itgenahr210";
        public const String itgenahr211 = "itgenahr211";
        public const String itgenahr212 = "itgenahr212";
        public const String itgenahr213 = "itgenahr213";
        public const String itgenahr214 = "itgenahr214";
        public const String itgenahr215 = "itgenahr215";
        public const String itgenahr216 = "itgenahr216";
        public const String itgenahr217 = "itgenahr217";
        public const String itgenahr218 = "itgenahr218";
        public const String itgenahr219 = "itgenahr219";
        public const String itgenahr220 = "itgenahr220";
        public const String itgenahr221 = "itgenahr221";
        public const String itgenahr222 = "itgenahr222";
        public const String itgenahr223 = "itgenahr223";
        /// <summary>
        /// The ahr numbering jumps from 223 straight to 770 here. No ahr constant ends in 774: 773
        /// is followed by 775, so a new ahr code numbered 774 would not clash with any name in this
        /// class.
        /// </summary>
        public const String itgenahr770 = "itgenahr770";
        public const String itgenahr771 = "itgenahr771";
        public const String itgenahr772 = "itgenahr772";
        public const String itgenahr773 = "itgenahr773";
        /// <summary>
        /// From 775 the ahr codes continue without a gap to 982. That span holds 208 constants,
        /// since 982 - 775 + 1 = 208.
        /// </summary>
        public const String itgenahr775 = "itgenahr775";
        public const String itgenahr776 = "itgenahr776";
        public const String itgenahr777 = "itgenahr777";
        public const String itgenahr778 = "itgenahr778";
        public const String itgenahr779 = "itgenahr779";
        public const String itgenahr780 = "itgenahr780";
        public const String itgenahr781 = "itgenahr781";
        public const String itgenahr782 = "itgenahr782";
        public const String itgenahr783 = "itgenahr783";
        public const String itgenahr784 = "itgenahr784";
        public const String itgenahr785 = "itgenahr785";
        public const String itgenahr786 = "itgenahr786";
        public const String itgenahr787 = "itgenahr787";
        public const String itgenahr788 = "itgenahr788";
        public const String itgenahr789 = "itgenahr789";
        public const String itgenahr790 = "itgenahr790";
        public const String itgenahr791 = "itgenahr791";
        public const String itgenahr792 = "itgenahr792";
        public const String itgenahr793 = "itgenahr793";
        public const String itgenahr794 = "itgenahr794";
        public const String itgenahr795 = "itgenahr795";
        public const String itgenahr796 = "itgenahr796";
        public const String itgenahr797 = "itgenahr797";
        public const String itgenahr798 = "itgenahr798";
        public const String itgenahr799 = "itgenahr799";
        public const String itgenahr800 = "itgenahr800";
        public const String itgenahr801 = "itgenahr801";
        public const String itgenahr802 = "itgenahr802";
        public const String itgenahr803 = "itgenahr803";
        public const String itgenahr804 = "itgenahr804";
        public const String itgenahr805 = "itgenahr805";
        public const String itgenahr806 = "itgenahr806";
        public const String itgenahr807 = "itgenahr807";
        public const String itgenahr808 = "itgenahr808";
        public const String itgenahr809 = "itgenahr809";
        public const String itgenahr810 = "itgenahr810";
        public const String itgenahr811 = "itgenahr811";
        public const String itgenahr812 = "itgenahr812";
        public const String itgenahr813 = "itgenahr813";
        public const String itgenahr814 = "itgenahr814";
        public const String itgenahr815 = "itgenahr815";
        public const String itgenahr816 = "itgenahr816";
        public const String itgenahr817 = "itgenahr817";
        public const String itgenahr818 = "itgenahr818";
        public const String itgenahr819 = "itgenahr819";
        public const String itgenahr820 = "itgenahr820";
        public const String itgenahr821 = "itgenahr821";
        public const String itgenahr822 = "itgenahr822";
        public const String itgenahr823 = "itgenahr823";
        public const String itgenahr824 = "itgenahr824";
        public const String itgenahr825 = "itgenahr825";
        public const String itgenahr826 = "itgenahr826";
        public const String itgenahr827 = "itgenahr827";
        public const String itgenahr828 = "itgenahr828";
        public const String itgenahr829 = "itgenahr829";
        public const String itgenahr830 = "itgenahr830";
        public const String itgenahr831 = "itgenahr831";
        public const String itgenahr832 = "itgenahr832";
        public const String itgenahr833 = "itgenahr833";
        public const String itgenahr834 = "itgenahr834";
        public const String itgenahr835 = "itgenahr835";
        public const String itgenahr836 = "itgenahr836";
        public const String itgenahr837 = "itgenahr837";
        public const String itgenahr838 = "itgenahr838";
        public const String itgenahr839 = "itgenahr839";
        public const String itgenahr840 = "itgenahr840";
        public const String itgenahr841 = "itgenahr841";
        public const String itgenahr842 = "itgenahr842";
        public const String itgenahr843 = "itgenahr843";
        public const String itgenahr844 = "itgenahr844";
        public const String itgenahr845 = "itgenahr845";
        public const String itgenahr846 = "itgenahr846";
        public const String itgenahr847 = "itgenahr847";
        public const String itgenahr848 = "itgenahr848";
        public const String itgenahr849 = "itgenahr849";
        public const String itgenahr850 = "itgenahr850";
        public const String itgenahr851 = "itgenahr851";
        public const String itgenahr852 = "itgenahr852";
        public const String itgenahr853 = "itgenahr853";
        public const String itgenahr854 = "itgenahr854";
        public const String itgenahr855 = "itgenahr855";
        public const String itgenahr856 = "itgenahr856";
        public const String itgenahr857 = "itgenahr857";
        public const String itgenahr858 = "itgenahr858";
        public const String itgenahr859 = "itgenahr859";
        public const String itgenahr860 = "itgenahr860";
        public const String itgenahr861 = "itgenahr861";
        public const String itgenahr862 = "itgenahr862";
        public const String itgenahr863 = "itgenahr863";
        public const String itgenahr864 = "itgenahr864";
        public const String itgenahr865 = "itgenahr865";
        public const String itgenahr866 = "itgenahr866";
        public const String itgenahr867 = "itgenahr867";
        public const String itgenahr868 = "itgenahr868";
        public const String itgenahr869 = "itgenahr869";
        public const String itgenahr870 = "itgenahr870";
        public const String itgenahr871 = "itgenahr871";
        public const String itgenahr872 = "itgenahr872";
        public const String itgenahr873 = "itgenahr873";
        public const String itgenahr874 = "itgenahr874";
        public const String itgenahr875 = "itgenahr875";
        public const String itgenahr876 = "itgenahr876";
        public const String itgenahr877 = "itgenahr877";
        public const String itgenahr878 = "itgenahr878";
        public const String itgenahr879 = "itgenahr879";
        public const String itgenahr880 = "itgenahr880";
        public const String itgenahr881 = "itgenahr881";
        public const String itgenahr882 = "itgenahr882";
        public const String itgenahr883 = "itgenahr883";
        public const String itgenahr884 = "itgenahr884";
        public const String itgenahr885 = "itgenahr885";
        public const String itgenahr886 = "itgenahr886";
        public const String itgenahr887 = "itgenahr887";
        public const String itgenahr888 = "itgenahr888";
        public const String itgenahr889 = "itgenahr889";
        public const String itgenahr890 = "itgenahr890";
        public const String itgenahr891 = "itgenahr891";
        public const String itgenahr892 = "itgenahr892";
        public const String itgenahr893 = "itgenahr893";
        public const String itgenahr894 = "itgenahr894";
        public const String itgenahr895 = "itgenahr895";
        public const String itgenahr896 = "itgenahr896";
        public const String itgenahr897 = "itgenahr897";
        public const String itgenahr898 = "itgenahr898";
        public const String itgenahr899 = "itgenahr899";
        public const String itgenahr900 = "itgenahr900";
        public const String itgenahr901 = "itgenahr901";
        public const String itgenahr902 = "itgenahr902";
        public const String itgenahr903 = "itgenahr903";
        public const String itgenahr904 = "itgenahr904";
        public const String itgenahr905 = "itgenahr905";
        public const String itgenahr906 = "itgenahr906";
        public const String itgenahr907 = "itgenahr907";
        public const String itgenahr908 = "itgenahr908";
        public const String itgenahr909 = "itgenahr909";
        public const String itgenahr910 = "itgenahr910";
        public const String itgenahr911 = "itgenahr911";
        public const String itgenahr912 = "itgenahr912";
        public const String itgenahr913 = "itgenahr913";
        public const String itgenahr914 = "itgenahr914";
        public const String itgenahr915 = "itgenahr915";
        public const String itgenahr916 = "itgenahr916";
        public const String itgenahr917 = "itgenahr917";
        public const String itgenahr918 = "itgenahr918";
        public const String itgenahr919 = "itgenahr919";
        public const String itgenahr920 = "itgenahr920";
        public const String itgenahr921 = "itgenahr921";
        public const String itgenahr922 = "itgenahr922";
        public const String itgenahr923 = "itgenahr923";
        public const String itgenahr924 = "itgenahr924";
        public const String itgenahr925 = "itgenahr925";
        public const String itgenahr926 = "itgenahr926";
        public const String itgenahr927 = "itgenahr927";
        public const String itgenahr928 = "itgenahr928";
        public const String itgenahr929 = "itgenahr929";
        public const String itgenahr930 = "itgenahr930";
        public const String itgenahr931 = "itgenahr931";
        public const String itgenahr932 = "itgenahr932";
        public const String itgenahr933 = "itgenahr933";
        public const String itgenahr934 = "itgenahr934";
        public const String itgenahr935 = "itgenahr935";
        public const String itgenahr936 = "itgenahr936";
        public const String itgenahr937 = "itgenahr937";
        public const String itgenahr938 = "itgenahr938";
        public const String itgenahr939 = "itgenahr939";
        public const String itgenahr940 = "itgenahr940";
        public const String itgenahr941 = "itgenahr941";
        public const String itgenahr942 = "itgenahr942";
        public const String itgenahr943 = "itgenahr943";
        public const String itgenahr944 = "itgenahr944";
        public const String itgenahr945 = "itgenahr945";
        public const String itgenahr946 = "itgenahr946";
        public const String itgenahr947 = "itgenahr947";
        public const String itgenahr948 = "itgenahr948";
        public const String itgenahr949 = "itgenahr949";
        public const String itgenahr950 = "itgenahr950";
        public const String itgenahr951 = "itgenahr951";
        public const String itgenahr952 = "itgenahr952";
        public const String itgenahr953 = "itgenahr953";
        public const String itgenahr954 = "itgenahr954";
        public const String itgenahr955 = "itgenahr955";
        public const String itgenahr956 = "itgenahr956";
        public const String itgenahr957 = "itgenahr957";
        public const String itgenahr958 = "itgenahr958";
        public const String itgenahr959 = "itgenahr959";
        public const String itgenahr960 = "itgenahr960";
        public const String itgenahr961 = "itgenahr961";
        public const String itgenahr962 = "itgenahr962";
        public const String itgenahr963 = "itgenahr963";
        public const String itgenahr964 = "itgenahr964";
        public const String itgenahr965 = "itgenahr965";
        public const String itgenahr966 = "itgenahr966";
        public const String itgenahr967 = "itgenahr967";
        public const String itgenahr968 = "itgenahr968";
        public const String itgenahr969 = "itgenahr969";
        public const String itgenahr970 = "itgenahr970";
        public const String itgenahr971 = "itgenahr971";
        public const String itgenahr972 = "itgenahr972";
        public const String itgenahr973 = "itgenahr973";
        public const String itgenahr974 = "itgenahr974";
        public const String itgenahr975 = "itgenahr975";
        public const String itgenahr976 = "itgenahr976";
        public const String itgenahr977 = "itgenahr977";
        public const String itgenahr978 = "itgenahr978";
        public const String itgenahr979 = "itgenahr979";
        public const String itgenahr980 = "itgenahr980";
        public const String itgenahr981 = "itgenahr981";
        public const String itgenahr982 = "itgenahr982";
        /// <summary>
        /// The bbr group covers only 001 to 004. The cto group that follows has the single code
        /// 001.
        /// </summary>
        public const String itgenbbr001 = "itgenbbr001";
        public const String itgenbbr002 = "itgenbbr002";
        public const String itgenbbr003 = "itgenbbr003";
        public const String itgenbbr004 = "itgenbbr004";
        public const String itgencto001 = "itgencto001";
        /// <summary>
        /// The ctr codes run 001 to 031 without a break, 31 constants, and then skip to a lone 040
        /// further down.
        /// </summary>
        public const String itgenctr001 = "itgenctr001";
        public const String itgenctr002 = "itgenctr002";
        public const String itgenctr003 = "itgenctr003";
        public const String itgenctr004 = "itgenctr004";
        public const String itgenctr005 = "itgenctr005";
        public const String itgenctr006 = "itgenctr006";
        public const String itgenctr007 = "itgenctr007";
        public const String itgenctr008 = "itgenctr008";
        public const String itgenctr009 = "itgenctr009";
        public const String itgenctr010 = "itgenctr010";
        public const String itgenctr011 = "itgenctr011";
        public const String itgenctr012 = "itgenctr012";
        public const String itgenctr013 = "itgenctr013";
        public const String itgenctr014 = "itgenctr014";
        public const String itgenctr015 = "itgenctr015";
        public const String itgenctr016 = "itgenctr016";
        public const String itgenctr017 = "itgenctr017";
        public const String itgenctr018 = "itgenctr018";
        public const String itgenctr019 = "itgenctr019";
        public const String itgenctr020 = "itgenctr020";
        public const String itgenctr021 = "itgenctr021";
        public const String itgenctr022 = "itgenctr022";
        public const String itgenctr023 = "itgenctr023";
        public const String itgenctr024 = "itgenctr024";
        public const String itgenctr025 = "itgenctr025";
        public const String itgenctr026 = "itgenctr026";
        public const String itgenctr027 = "itgenctr027";
        public const String itgenctr028 = "itgenctr028";
        public const String itgenctr029 = "itgenctr029";
        public const String itgenctr030 = "itgenctr030";
        public const String itgenctr031 = "itgenctr031";
        /// <summary>
        /// This ctr entry stands apart from the 001–031 run above it, so ctr numbers 032 to 039 are
        /// unused in this class.
        /// </summary>
        public const String itgenctr040 = "itgenctr040";
        /// <summary>
        /// The dur, etn and exn groups each hold one code. The ecr group starts at 003 rather than
        /// 001, with 003 and 004 only.
        /// </summary>
        public const String itgendur001 = "itgendur001";
        public const String itgenecr003 = "itgenecr003";
        public const String itgenecr004 = "itgenecr004";
        public const String itgenetn001 = "itgenetn001";
        /// <summary>
        /// The etr codes run 001 to 012 and then jump to 020. Numbers 013 to 019 carry no constant
        /// here.
        /// </summary>
        public const String itgenetr001 = "itgenetr001";
        public const String itgenetr002 = "itgenetr002";
        public const String itgenetr003 = "itgenetr003";
        public const String itgenetr004 = "itgenetr004";
        public const String itgenetr005 = "itgenetr005";
        public const String itgenetr006 = "itgenetr006";
        public const String itgenetr007 = "itgenetr007";
        public const String itgenetr008 = "itgenetr008";
        public const String itgenetr009 = "itgenetr009";
        public const String itgenetr010 = "itgenetr010";
        public const String itgenetr011 = "itgenetr011";
        public const String itgenetr012 = "itgenetr012";
        public const String itgenetr020 = "itgenetr020";
        /// <summary>
        /// The evy group is split in two: 001 to 021 (21 codes) here, then 030 to 071 (42 codes)
        /// after a skip over 022 to 029.
        /// </summary>
        public const String itgenevy001 = "itgenevy001";
        public const String itgenevy002 = "itgenevy002";
        public const String itgenevy003 = "itgenevy003";
        public const String itgenevy004 = "itgenevy004";
        public const String itgenevy005 = "itgenevy005";
        public const String itgenevy006 = "itgenevy006";
        public const String itgenevy007 = "itgenevy007";
        public const String itgenevy008 = "itgenevy008";
        public const String itgenevy009 = "itgenevy009";
        public const String itgenevy010 = "itgenevy010";
        public const String itgenevy011 = "itgenevy011";
        public const String itgenevy012 = "itgenevy012";
        public const String itgenevy013 = "itgenevy013";
        public const String itgenevy014 = "itgenevy014";
        public const String itgenevy015 = "itgenevy015";
        public const String itgenevy016 = "itgenevy016";
        public const String itgenevy017 = "itgenevy017";
        public const String itgenevy018 = "itgenevy018";
        public const String itgenevy019 = "itgenevy019";
        public const String itgenevy020 = "itgenevy020";
        public const String itgenevy021 = "itgenevy021";
        /// <summary>
        /// The second evy run starts here, after 021 on the line above. It continues without a
        /// break through 071.
        /// </summary>
        public const String itgenevy030 = "itgenevy030";
        public const String itgenevy031 = "itgenevy031";
        public const String itgenevy032 = "itgenevy032";
        public const String itgenevy033 = "itgenevy033";
        public const String itgenevy034 = "itgenevy034";
        public const String itgenevy035 = "itgenevy035";
        public const String itgenevy036 = "itgenevy036";
        public const String itgenevy037 = "itgenevy037";
        public const String itgenevy038 = "itgenevy038";
        public const String itgenevy039 = "itgenevy039";
        public const String itgenevy040 = "itgenevy040";
        public const String itgenevy041 = "itgenevy041";
        public const String itgenevy042 = "itgenevy042";
        public const String itgenevy043 = "itgenevy043";
        public const String itgenevy044 = "itgenevy044";
        public const String itgenevy045 = "itgenevy045";
        public const String itgenevy046 = "itgenevy046";
        public const String itgenevy047 = "itgenevy047";
        public const String itgenevy048 = "itgenevy048";
        public const String itgenevy049 = "itgenevy049";
        public const String itgenevy050 = "itgenevy050";
        public const String itgenevy051 = "itgenevy051";
        public const String itgenevy052 = "itgenevy052";
        public const String itgenevy053 = "itgenevy053";
        public const String itgenevy054 = "itgenevy054";
        public const String itgenevy055 = "itgenevy055";
        public const String itgenevy056 = "itgenevy056";
        public const String itgenevy057 = "itgenevy057";
        public const String itgenevy058 = "itgenevy058";
        public const String itgenevy059 = "itgenevy059";
        public const String itgenevy060 = "itgenevy060";
        public const String itgenevy061 = "itgenevy061";
        public const String itgenevy062 = "itgenevy062";
        public const String itgenevy063 = "itgenevy063";
        public const String itgenevy064 = "itgenevy064";
        public const String itgenevy065 = "itgenevy065";
        public const String itgenevy066 = "itgenevy066";
        public const String itgenevy067 = "itgenevy067";
        public const String itgenevy068 = "itgenevy068";
        public const String itgenevy069 = "itgenevy069";
        public const String itgenevy070 = "itgenevy070";
        public const String itgenevy071 = "itgenevy071";
        public const String itgenexn001 = "itgenexn001";
        /// <summary>
        /// itr holds one code. The l7d group after it runs 001 to 013 in order.
        /// </summary>
        public const String itgenitr001 = "itgenitr001";
        public const String itgenl7d001 = "itgenl7d001";
        public const String itgenl7d002 = "itgenl7d002";
        public const String itgenl7d003 = "itgenl7d003";
        public const String itgenl7d004 = "itgenl7d004";
        public const String itgenl7d005 = "itgenl7d005";
        public const String itgenl7d006 = "itgenl7d006";
        public const String itgenl7d007 = "itgenl7d007";
        public const String itgenl7d008 = "itgenl7d008";
        public const String itgenl7d009 = "itgenl7d009";
        public const String itgenl7d010 = "itgenl7d010";
        public const String itgenl7d011 = "itgenl7d011";
        public const String itgenl7d012 = "itgenl7d012";
        public const String itgenl7d013 = "itgenl7d013";
        /// <summary>
        /// lar has 001 and 002, and ltr, mhr and ntr each hold a single 001. The mtr codes run 001
        /// to 009 without a break.
        /// </summary>
        public const String itgenlar001 = "itgenlar001";
        public const String itgenlar002 = "itgenlar002";
        public const String itgenltr001 = "itgenltr001";
        public const String itgenmhr001 = "itgenmhr001";
        public const String itgenmtr001 = "itgenmtr001";
        public const String itgenmtr002 = "itgenmtr002";
        public const String itgenmtr003 = "itgenmtr003";
        public const String itgenmtr004 = "itgenmtr004";
        public const String itgenmtr005 = "itgenmtr005";
        public const String itgenmtr006 = "itgenmtr006";
        public const String itgenmtr007 = "itgenmtr007";
        public const String itgenmtr008 = "itgenmtr008";
        public const String itgenmtr009 = "itgenmtr009";
        public const String itgenntr001 = "itgenntr001";
        /// <summary>
        /// The ocp codes run 001 to 016 in one unbroken block of 16.
        /// </summary>
        public const String itgenocp001 = "itgenocp001";
        public const String itgenocp002 = "itgenocp002";
        public const String itgenocp003 = "itgenocp003";
        public const String itgenocp004 = "itgenocp004";
        public const String itgenocp005 = "itgenocp005";
        public const String itgenocp006 = "itgenocp006";
        public const String itgenocp007 = "itgenocp007";
        public const String itgenocp008 = "itgenocp008";
        public const String itgenocp009 = "itgenocp009";
        public const String itgenocp010 = "itgenocp010";
        public const String itgenocp011 = "itgenocp011";
        public const String itgenocp012 = "itgenocp012";
        public const String itgenocp013 = "itgenocp013";
        public const String itgenocp014 = "itgenocp014";
        public const String itgenocp015 = "itgenocp015";
        public const String itgenocp016 = "itgenocp016";
        /// <summary>
        /// The ogn group is by far the largest. It runs unbroken from 001 to 266, which is 266
        /// constants, before its first skip.
        /// </summary>
        public const String itgenogn001 = "itgenogn001";
        public const String itgenogn002 = "itgenogn002";
        public const String itgenogn003 = "itgenogn003";
        public const String itgenogn004 = "itgenogn004";
        public const String itgenogn005 = "itgenogn005";
        public const String itgenogn006 = "itgenogn006";
        public const String itgenogn007 = "itgenogn007";
        public const String itgenogn008 = "itgenogn008";
        public const String itgenogn009 = "itgenogn009";
        public const String itgenogn010 = "itgenogn010";
        public const String itgenogn011 = "itgenogn011";
        public const String itgenogn012 = "itgenogn012";
        public const String itgenogn013 = "itgenogn013";
        public const String itgenogn014 = "itgenogn014";
        public const String itgenogn015 = "itgenogn015";
        public const String itgenogn016 = "itgenogn016";
        public const String itgenogn017 = "itgenogn017";
        public const String itgenogn018 = "itgenogn018";
        public const String itgenogn019 = "itgenogn019";
        public const String itgenogn020 = "itgenogn020";
        public const String itgenogn021 = "itgenogn021";
        public const String itgenogn022 = "itgenogn022";
        public const String itgenogn023 = "itgenogn023";
        public const String itgenogn024 = "itgenogn024";
        public const String itgenogn025 = "itgenogn025";
        public const String itgenogn026 = "itgenogn026";
        public const String itgenogn027 = "itgenogn027";
        public const String itgenogn028 = "itgenogn028";
        public const String itgenogn029 = "itgenogn029";
        public const String itgenogn030 = "itgenogn030";
        public const String itgenogn031 = "itgenogn031";
        public const String itgenogn032 = "itgenogn032";
        public const String itgenogn033 = "itgenogn033";
        public const String itgenogn034 = "itgenogn034";
        public const String itgenogn035 = "itgenogn035";
        public const String itgenogn036 = "itgenogn036";
        public const String itgenogn037 = "itgenogn037";
        public const String itgenogn038 = "itgenogn038";
        public const String itgenogn039 = "itgenogn039";
        public const String itgenogn040 = "itgenogn040";
        public const String itgenogn041 = "itgenogn041";
        public const String itgenogn042 = "itgenogn042";
        public const String itgenogn043 = "itgenogn043";
        public const String itgenogn044 = "itgenogn044";
        public const String itgenogn045 = "itgenogn045";
        public const String itgenogn046 = "itgenogn046";
        public const String itgenogn047 = "itgenogn047";
        public const String itgenogn048 = "itgenogn048";
        public const String itgenogn049 = "itgenogn049";
        public const String itgenogn050 = "itgenogn050";
        public const String itgenogn051 = "itgenogn051";
        public const String itgenogn052 = "itgenogn052";
        public const String itgenogn053 = "itgenogn053";
        public const String itgenogn054 = "itgenogn054";
        public const String itgenogn055 = "itgenogn055";
        public const String itgenogn056 = "itgenogn056";
        public const String itgenogn057 = "itgenogn057";
        public const String itgenogn058 = "itgenogn058";
        public const String itgenogn059 = "itgenogn059";
        public const String itgenogn060 = "itgenogn060";
        public const String itgenogn061 = "itgenogn061";
        public const String itgenogn062 = "itgenogn062";
        public const String itgenogn063 = "itgenogn063";
        public const String itgenogn064 = "itgenogn064";
        public const String itgenogn065 = "itgenogn065";
        public const String itgenogn066 = "itgenogn066";
        public const String itgenogn067 = "itgenogn067";
        public const String itgenogn068 = "itgenogn068";
        public const String itgenogn069 = "itgenogn069";
        public const String itgenogn070 = "itgenogn070";
        public const String itgenogn071 = "itgenogn071";
        public const String itgenogn072 = "itgenogn072";
        public const String itgenogn073 = "itgenogn073";
        public const String itgenogn074 = "itgenogn074";
        public const String itgenogn075 = "itgenogn075";
        public const String itgenogn076 = "itgenogn076";
        public const String itgenogn077 = "itgenogn077";
        public const String itgenogn078 = "itgenogn078";
        public const String itgenogn079 = "itgenogn079";
        public const String itgenogn080 = "itgenogn080";
        public const String itgenogn081 = "itgenogn081";
        public const String itgenogn082 = "itgenogn082";
        public const String itgenogn083 = "itgenogn083";
        public const String itgenogn084 = "itgenogn084";
        public const String itgenogn085 = "itgenogn085";
        public const String itgenogn086 = "itgenogn086";
        public const String itgenogn087 = "itgenogn087";
        public const String itgenogn088 = "itgenogn088";
        public const String itgenogn089 = "itgenogn089";
        public const String itgenogn090 = "itgenogn090";
        public const String itgenogn091 = "itgenogn091";
        public const String itgenogn092 = "itgenogn092";
        public const String itgenogn093 = "itgenogn093";
        public const String itgenogn094 = "itgenogn094";
        public const String itgenogn095 = "itgenogn095";
        public const String itgenogn096 = "itgenogn096";
        public const String itgenogn097 = "itgenogn097";
        public const String itgenogn098 = "itgenogn098";
        public const String itgenogn099 = "itgenogn099";
        public const String itgenogn100 = "itgenogn100";
        public const String itgenogn101 = "itgenogn101";
        public const String itgenogn102 = "itgenogn102";
        public const String itgenogn103 = "itgenogn103";
        public const String itgenogn104 = "itgenogn104";
        public const String itgenogn105 = "itgenogn105";
        public const String itgenogn106 = "itgenogn106";
        public const String itgenogn107 = "itgenogn107";
        public const String itgenogn108 = "itgenogn108";
        public const String itgenogn109 = "itgenogn109";
        public const String itgenogn110 = "itgenogn110";
        public const String itgenogn111 = "itgenogn111";
        public const String itgenogn112 = "itgenogn112";
        public const String itgenogn113 = "itgenogn113";
        public const String itgenogn114 = "itgenogn114";
        public const String itgenogn115 = "itgenogn115";
        public const String itgenogn116 = "itgenogn116";
        public const String itgenogn117 = "itgenogn117";
        public const String itgenogn118 = "itgenogn118";
        public const String itgenogn119 = "itgenogn119";
        public const String itgenogn120 = "itgenogn120";
        public const String itgenogn121 = "itgenogn121";
        public const String itgenogn122 = "itgenogn122";
        public const String itgenogn123 = "itgenogn123";
        public const String itgenogn124 = "itgenogn124";
        public const String itgenogn125 = "itgenogn125";
        public const String itgenogn126 = "itgenogn126";
        public const String itgenogn127 = "itgenogn127";
        public const String itgenogn128 = "itgenogn128";
        public const String itgenogn129 = "itgenogn129";
        public const String itgenogn130 = "itgenogn130";
        public const String itgenogn131 = "itgenogn131";
        public const String itgenogn132 = "itgenogn132";
        public const String itgenogn133 = "itgenogn133";
        public const String itgenogn134 = "itgenogn134";
        public const String itgenogn135 = "itgenogn135";
        public const String itgenogn136 = "itgenogn136";
        public const String itgenogn137 = "itgenogn137";
        public const String itgenogn138 = "itgenogn138";
        public const String itgenogn139 = "itgenogn139";
        public const String itgenogn140 = "itgenogn140";
        public const String itgenogn141 = "itgenogn141";
        public const String itgenogn142 = "itgenogn142";
        public const String itgenogn143 = "itgenogn143";
        public const String itgenogn144 = "itgenogn144";
        public const String itgenogn145 = "itgenogn145";
        public const String itgenogn146 = "itgenogn146";
        public const String itgenogn147 = "itgenogn147";
        public const String itgenogn148 = "itgenogn148";
        public const String itgenogn149 = "itgenogn149";
        public const String itgenogn150 = "itgenogn150";
        public const String itgenogn151 = "itgenogn151";
        public const String itgenogn152 = "itgenogn152";
        public const String itgenogn153 = "itgenogn153";
        public const String itgenogn154 = "itgenogn154";
        public const String itgenogn155 = "itgenogn155";
        public const String itgenogn156 = "itgenogn156";
        public const String itgenogn157 = "itgenogn157";
        public const String itgenogn158 = "itgenogn158";
        public const String itgenogn159 = "itgenogn159";
        public const String itgenogn160 = "itgenogn160";
        public const String itgenogn161 = "itgenogn161";
        public const String itgenogn162 = "itgenogn162";
        public const String itgenogn163 = "itgenogn163";
        public const String itgenogn164 = "itgenogn164";
        public const String itgenogn165 = "itgenogn165";
        public const String itgenogn166 = "itgenogn166";
        public const String itgenogn167 = "itgenogn167";
        public const String itgenogn168 = "itgenogn168";
        public const String itgenogn169 = "itgenogn169";
        public const String itgenogn170 = "itgenogn170";
        public const String itgenogn171 = "itgenogn171";
        public const String itgenogn172 = "itgenogn172";
        public const String itgenogn173 = "itgenogn173";
        public const String itgenogn174 = "itgenogn174";
        public const String itgenogn175 = "itgenogn175";
        public const String itgenogn176 = "itgenogn176";
        public const String itgenogn177 = "itgenogn177";
        public const String itgenogn178 = "itgenogn178";
        public const String itgenogn179 = "itgenogn179";
        public const String itgenogn180 = "itgenogn180";
        public const String itgenogn181 = "itgenogn181";
        public const String itgenogn182 = "itgenogn182";
        public const String itgenogn183 = "itgenogn183";
        public const String itgenogn184 = "itgenogn184";
        public const String itgenogn185 = "itgenogn185";
        public const String itgenogn186 = "itgenogn186";
        public const String itgenogn187 = "itgenogn187";
        public const String itgenogn188 = "itgenogn188";
        public const String itgenogn189 = "itgenogn189";
        public const String itgenogn190 = "itgenogn190";
        public const String itgenogn191 = "itgenogn191";
        public const String itgenogn192 = "itgenogn192";
        public const String itgenogn193 = "itgenogn193";
        public const String itgenogn194 = "itgenogn194";
        public const String itgenogn195 = "itgenogn195";
        public const String itgenogn196 = "itgenogn196";
        public const String itgenogn197 = "itgenogn197";
        public const String itgenogn198 = "itgenogn198";
        public const String itgenogn199 = "itgenogn199";
        public const String itgenogn200 = "itgenogn200";
        public const String itgenogn201 = "itgenogn201";
        public const String itgenogn202 = "itgenogn202";
        public const String itgenogn203 = "itgenogn203";
        public const String itgenogn204 = "itgenogn204";
        public const String itgenogn205 = "itgenogn205";
        public const String itgenogn206 = "itgenogn206";
        public const String itgenogn207 = "itgenogn207";
        public const String itgenogn208 = "itgenogn208";
        public const String itgenogn209 = "itgenogn209";
        public const String itgenogn210 = "itgenogn210";
        public const String itgenogn211 = "itgenogn211";
        public const String itgenogn212 = "itgenogn212";
        public const String itgenogn213 = "itgenogn213";
        public const String itgenogn214 = "itgenogn214";
        public const String itgenogn215 = "itgenogn215";
        public const String itgenogn216 = "itgenogn216";
        public const String itgenogn217 = "itgenogn217";
        public const String itgenogn218 = "itgenogn218";
        public const String itgenogn219 = "itgenogn219";
        public const String itgenogn220 = "itgenogn220";
        public const String itgenogn221 = "itgenogn221";
        public const String itgenogn222 = "itgenogn222";
        public const String itgenogn223 = "itgenogn223";
        public const String itgenogn224 = "itgenogn224";
        public const String itgenogn225 = "itgenogn225";
        public const String itgenogn226 = "itgenogn226";
        public const String itgenogn227 = "itgenogn227";
        public const String itgenogn228 = "itgenogn228";
        public const String itgenogn229 = "itgenogn229";
        public const String itgenogn230 = "itgenogn230";
        public const String itgenogn231 = "itgenogn231";
        public const String itgenogn232 = "itgenogn232";
        public const String itgenogn233 = "itgenogn233";
        public const String itgenogn234 = "itgenogn234";
        public const String itgenogn235 = "itgenogn235";
        public const String itgenogn236 = "itgenogn236";
        public const String itgenogn237 = "itgenogn237";
        public const String itgenogn238 = "itgenogn238";
        public const String itgenogn239 = "itgenogn239";
        public const String itgenogn240 = "itgenogn240";
        public const String itgenogn241 = "itgenogn241";
        public const String itgenogn242 = "itgenogn242";
        public const String itgenogn243 = "itgenogn243";
        public const String itgenogn244 = "itgenogn244";
        public const String itgenogn245 = "itgenogn245";
        public const String itgenogn246 = "itgenogn246";
        public const String itgenogn247 = "itgenogn247";
        public const String itgenogn248 = "itgenogn248";
        public const String itgenogn249 = "itgenogn249";
        public const String itgenogn250 = "itgenogn250";
        public const String itgenogn251 = "itgenogn251";
        public const String itgenogn252 = "itgenogn252";
        public const String itgenogn253 = "itgenogn253";
        public const String itgenogn254 = "itgenogn254";
        public const String itgenogn255 = "itgenogn255";
        public const String itgenogn256 = "itgenogn256";
        public const String itgenogn257 = "itgenogn257";
        public const String itgenogn258 = "itgenogn258";
        public const String itgenogn259 = "itgenogn259";
        public const String itgenogn260 = "itgenogn260";
        public const String itgenogn261 = "itgenogn261";
        public const String itgenogn262 = "itgenogn262";
        public const String itgenogn263 = "itgenogn263";
        public const String itgenogn264 = "itgenogn264";
        public const String itgenogn265 = "itgenogn265";
        public const String itgenogn266 = "itgenogn266";
        /// <summary>
        /// The ogn sequence resumes at 269, so 267 and 268 have no constant in this class.
        /// </summary>
        public const String itgenogn269 = "itgenogn269";
        public const String itgenogn270 = "itgenogn270";
        public const String itgenogn271 = "itgenogn271";
        public const String itgenogn272 = "itgenogn272";
        public const String itgenogn273 = "itgenogn273";
        public const String itgenogn274 = "itgenogn274";
        public const String itgenogn275 = "itgenogn275";
        public const String itgenogn276 = "itgenogn276";
        public const String itgenogn277 = "itgenogn277";
        public const String itgenogn278 = "itgenogn278";
        public const String itgenogn279 = "itgenogn279";
        public const String itgenogn280 = "itgenogn280";
        public const String itgenogn281 = "itgenogn281";
        public const String itgenogn282 = "itgenogn282";
        public const String itgenogn283 = "itgenogn283";
        public const String itgenogn284 = "itgenogn284";
        public const String itgenogn285 = "itgenogn285";
        public const String itgenogn286 = "itgenogn286";
        public const String itgenogn287 = "itgenogn287";
        public const String itgenogn288 = "itgenogn288";
        public const String itgenogn289 = "itgenogn289";
        public const String itgenogn290 = "itgenogn290";
        public const String itgenogn291 = "itgenogn291";
        public const String itgenogn292 = "itgenogn292";
        public const String itgenogn293 = "itgenogn293";
        public const String itgenogn294 = "itgenogn294";
        public const String itgenogn295 = "itgenogn295";
        public const String itgenogn296 = "itgenogn296";
        public const String itgenogn297 = "itgenogn297";
        public const String itgenogn298 = "itgenogn298";
        public const String itgenogn299 = "itgenogn299";
        public const String itgenogn300 = "itgenogn300";
        public const String itgenogn301 = "itgenogn301";
        public const String itgenogn302 = "itgenogn302";
        public const String itgenogn303 = "itgenogn303";
        public const String itgenogn304 = "itgenogn304";
        public const String itgenogn305 = "itgenogn305";
        public const String itgenogn306 = "itgenogn306";
        public const String itgenogn307 = "itgenogn307";
        public const String itgenogn308 = "itgenogn308";
        public const String itgenogn309 = "itgenogn309";
        public const String itgenogn310 = "itgenogn310";
        public const String itgenogn311 = "itgenogn311";
        public const String itgenogn312 = "itgenogn312";
        public const String itgenogn313 = "itgenogn313";
        public const String itgenogn314 = "itgenogn314";
        public const String itgenogn315 = "itgenogn315";
        public const String itgenogn316 = "itgenogn316";
        public const String itgenogn317 = "itgenogn317";
        public const String itgenogn318 = "itgenogn318";
        public const String itgenogn319 = "itgenogn319";
        public const String itgenogn320 = "itgenogn320";
        public const String itgenogn321 = "itgenogn321";
        public const String itgenogn322 = "itgenogn322";
        /// <summary>
        /// 323 is skipped here (322 is followed by 324), and 328 is skipped just below (327 is
        /// followed by 329).
        /// </summary>
        public const String itgenogn324 = "itgenogn324";
        public const String itgenogn325 = "itgenogn325";
        public const String itgenogn326 = "itgenogn326";
        public const String itgenogn327 = "itgenogn327";
        public const String itgenogn329 = "itgenogn329";
        public const String itgenogn330 = "itgenogn330";
        public const String itgenogn331 = "itgenogn331";
        public const String itgenogn332 = "itgenogn332";
        public const String itgenogn333 = "itgenogn333";
        public const String itgenogn334 = "itgenogn334";
        public const String itgenogn335 = "itgenogn335";
        public const String itgenogn336 = "itgenogn336";
        public const String itgenogn337 = "itgenogn337";
        public const String itgenogn338 = "itgenogn338";
        public const String itgenogn339 = "itgenogn339";
        public const String itgenogn340 = "itgenogn340";
        public const String itgenogn341 = "itgenogn341";
        public const String itgenogn342 = "itgenogn342";
        public const String itgenogn343 = "itgenogn343";
        public const String itgenogn344 = "itgenogn344";
        public const String itgenogn345 = "itgenogn345";
        public const String itgenogn346 = "itgenogn346";
        public const String itgenogn347 = "itgenogn347";
        public const String itgenogn348 = "itgenogn348";
        public const String itgenogn349 = "itgenogn349";
        public const String itgenogn350 = "itgenogn350";
        public const String itgenogn351 = "itgenogn351";
        public const String itgenogn352 = "itgenogn352";
        public const String itgenogn353 = "itgenogn353";
        public const String itgenogn354 = "itgenogn354";
        public const String itgenogn355 = "itgenogn355";
        public const String itgenogn356 = "itgenogn356";
        public const String itgenogn357 = "itgenogn357";
        public const String itgenogn358 = "itgenogn358";
        public const String itgenogn359 = "itgenogn359";
        public const String itgenogn360 = "itgenogn360";
        public const String itgenogn361 = "itgenogn361";
        public const String itgenogn362 = "itgenogn362";
        public const String itgenogn363 = "itgenogn363";
        public const String itgenogn364 = "itgenogn364";
        public const String itgenogn365 = "itgenogn365";
        public const String itgenogn366 = "itgenogn366";
        public const String itgenogn367 = "itgenogn367";
        public const String itgenogn368 = "itgenogn368";
        public const String itgenogn369 = "itgenogn369";
        public const String itgenogn370 = "itgenogn370";
        public const String itgenogn371 = "itgenogn371";
        public const String itgenogn372 = "itgenogn372";
        public const String itgenogn373 = "itgenogn373";
        public const String itgenogn374 = "itgenogn374";
        public const String itgenogn375 = "itgenogn375";
        public const String itgenogn376 = "itgenogn376";
        public const String itgenogn377 = "itgenogn377";
        public const String itgenogn378 = "itgenogn378";
        public const String itgenogn379 = "itgenogn379";
        /// <summary>
        /// ogn 380 has no constant: 379 is followed by 381. The run then continues to 409.
        /// </summary>
        public const String itgenogn381 = "itgenogn381";
        public const String itgenogn382 = "itgenogn382";
        public const String itgenogn383 = "itgenogn383";
        public const String itgenogn384 = "itgenogn384";
        public const String itgenogn385 = "itgenogn385";
        public const String itgenogn386 = "itgenogn386";
        public const String itgenogn387 = "itgenogn387";
        public const String itgenogn388 = "itgenogn388";
        public const String itgenogn389 = "itgenogn389";
        public const String itgenogn390 = "itgenogn390";
        public const String itgenogn391 = "itgenogn391";
        public const String itgenogn392 = "itgenogn392";
        public const String itgenogn393 = "itgenogn393";
        public const String itgenogn394 = "itgenogn394";
        public const String itgenogn395 = "itgenogn395";
        public const String itgenogn396 = "itgenogn396";
        public const String itgenogn397 = "itgenogn397";
        public const String itgenogn398 = "itgenogn398";
        public const String itgenogn399 = "itgenogn399";
        public const String itgenogn400 = "itgenogn400";
        public const String itgenogn401 = "itgenogn401";
        public const String itgenogn402 = "itgenogn402";
        public const String itgenogn403 = "itgenogn403";
        public const String itgenogn404 = "itgenogn404";
        public const String itgenogn405 = "itgenogn405";
        public const String itgenogn406 = "itgenogn406";
        public const String itgenogn407 = "itgenogn407";
        public const String itgenogn408 = "itgenogn408";
        public const String itgenogn409 = "itgenogn409";
        /// <summary>
        /// Two single-number skips sit close together: 410 before this line, and 417 a few lines
        /// below, where 416 is followed by 418.
        /// </summary>
        public const String itgenogn411 = "itgenogn411";
        public const String itgenogn412 = "itgenogn412";
        public const String itgenogn413 = "itgenogn413";
        public const String itgenogn414 = "itgenogn414";
        public const String itgenogn415 = "itgenogn415";
        public const String itgenogn416 = "itgenogn416";
        /// <summary>
        /// From 418 the ogn codes run unbroken to 672. That is 255 constants, since 672 - 418 + 1 =
        /// 255.
        /// </summary>
        public const String itgenogn418 = "itgenogn418";
        public const String itgenogn419 = "itgenogn419";
        public const String itgenogn420 = "itgenogn420";
        public const String itgenogn421 = "itgenogn421";
        public const String itgenogn422 = "itgenogn422";
        public const String itgenogn423 = "itgenogn423";
        public const String itgenogn424 = "itgenogn424";
        public const String itgenogn425 = "itgenogn425";
        public const String itgenogn426 = "itgenogn426";
        public const String itgenogn427 = "itgenogn427";
        public const String itgenogn428 = "itgenogn428";
        public const String itgenogn429 = "itgenogn429";
        public const String itgenogn430 = "itgenogn430";
        public const String itgenogn431 = "itgenogn431";
        public const String itgenogn432 = "itgenogn432";
        public const String itgenogn433 = "itgenogn433";
        public const String itgenogn434 = "itgenogn434";
        public const String itgenogn435 = "itgenogn435";
        public const String itgenogn436 = "itgenogn436";
        public const String itgenogn437 = "itgenogn437";
        public const String itgenogn438 = "itgenogn438";
        public const String itgenogn439 = "itgenogn439";
        public const String itgenogn440 = "itgenogn440";
        public const String itgenogn441 = "itgenogn441";
        public const String itgenogn442 = "itgenogn442";
        public const String itgenogn443 = "itgenogn443";
        public const String itgenogn444 = "itgenogn444";
        public const String itgenogn445 = "itgenogn445";
        public const String itgenogn446 = "itgenogn446";
        public const String itgenogn447 = "itgenogn447";
        public const String itgenogn448 = "itgenogn448";
        public const String itgenogn449 = "itgenogn449";
        public const String itgenogn450 = "itgenogn450";
        public const String itgenogn451 = "itgenogn451";
        public const String itgenogn452 = "itgenogn452";
        public const String itgenogn453 = "itgenogn453";
        public const String itgenogn454 = "itgenogn454";
        public const String itgenogn455 = "itgenogn455";
        public const String itgenogn456 = "itgenogn456";
        public const String itgenogn457 = "itgenogn457";
        public const String itgenogn458 = "itgenogn458";
        public const String itgenogn459 = "itgenogn459";
        public const String itgenogn460 = "itgenogn460";
        public const String itgenogn461 = "itgenogn461";
        public const String itgenogn462 = "itgenogn462";
        public const String itgenogn463 = "itgenogn463";
        public const String itgenogn464 = "itgenogn464";
        public const String itgenogn465 = "itgenogn465";
        public const String itgenogn466 = "itgenogn466";
        public const String itgenogn467 = "itgenogn467";
        public const String itgenogn468 = "itgenogn468";
        public const String itgenogn469 = "itgenogn469";
        public const String itgenogn470 = "itgenogn470";
        public const String itgenogn471 = "itgenogn471";
        public const String itgenogn472 = "itgenogn472";
        public const String itgenogn473 = "itgenogn473";
        public const String itgenogn474 = "itgenogn474";
        public const String itgenogn475 = "itgenogn475";
        public const String itgenogn476 = "itgenogn476";
        public const String itgenogn477 = "itgenogn477";
        public const String itgenogn478 = "itgenogn478";
        public const String itgenogn479 = "itgenogn479";
        public const String itgenogn480 = "itgenogn480";
        public const String itgenogn481 = "itgenogn481";
        public const String itgenogn482 = "itgenogn482";
        public const String itgenogn483 = "itgenogn483";
        public const String itgenogn484 = "itgenogn484";
        public const String itgenogn485 = "itgenogn485";
        public const String itgenogn486 = "itgenogn486";
        public const String itgenogn487 = "itgenogn487";
        public const String itgenogn488 = "itgenogn488";
        public const String itgenogn489 = "itgenogn489";
        public const String itgenogn490 = "itgenogn490";
        public const String itgenogn491 = "itgenogn491";
        public const String itgenogn492 = "itgenogn492";
        public const String itgenogn493 = "itgenogn493";
        public const String itgenogn494 = "itgenogn494";
        public const String itgenogn495 = "itgenogn495";
        public const String itgenogn496 = "itgenogn496";
        public const String itgenogn497 = "itgenogn497";
        public const String itgenogn498 = "itgenogn498";
        public const String itgenogn499 = "itgenogn499";
        public const String itgenogn500 = "itgenogn500";
        public const String itgenogn501 = "itgenogn501";
        public const String itgenogn502 = "itgenogn502";
        public const String itgenogn503 = "itgenogn503";
        public const String itgenogn504 = "itgenogn504";
        public const String itgenogn505 = "itgenogn505";
        public const String itgenogn506 = "itgenogn506";
        public const String itgenogn507 = "itgenogn507";
        public const String itgenogn508 = "itgenogn508";
        public const String itgenogn509 = "itgenogn509";
        public const String itgenogn510 = "itgenogn510";
        public const String itgenogn511 = "itgenogn511";
        public const String itgenogn512 = "itgenogn512";
        public const String itgenogn513 = "itgenogn513";
        public const String itgenogn514 = "itgenogn514";
        public const String itgenogn515 = "itgenogn515";
        public const String itgenogn516 = "itgenogn516";
        public const String itgenogn517 = "itgenogn517";
        public const String itgenogn518 = "itgenogn518";
        public const String itgenogn519 = "itgenogn519";
        public const String itgenogn520 = "itgenogn520";
        public const String itgenogn521 = "itgenogn521";
        public const String itgenogn522 = "itgenogn522";
        public const String itgenogn523 = "itgenogn523";
        public const String itgenogn524 = "itgenogn524";
        public const String itgenogn525 = "itgenogn525";
        public const String itgenogn526 = "itgenogn526";
        public const String itgenogn527 = "itgenogn527";
        public const String itgenogn528 = "itgenogn528";
        public const String itgenogn529 = "itgenogn529";
        public const String itgenogn530 = "itgenogn530";
        public const String itgenogn531 = "itgenogn531";
        public const String itgenogn532 = "itgenogn532";
        public const String itgenogn533 = "itgenogn533";
        public const String itgenogn534 = "itgenogn534";
        public const String itgenogn535 = "itgenogn535";
        public const String itgenogn536 = "itgenogn536";
        public const String itgenogn537 = "itgenogn537";
        public const String itgenogn538 = "itgenogn538";
        public const String itgenogn539 = "itgenogn539";
        public const String itgenogn540 = "itgenogn540";
        public const String itgenogn541 = "itgenogn541";
        public const String itgenogn542 = "itgenogn542";
        public const String itgenogn543 = "itgenogn543";
        public const String itgenogn544 = "itgenogn544";
        public const String itgenogn545 = "itgenogn545";
        public const String itgenogn546 = "itgenogn546";
        public const String itgenogn547 = "itgenogn547";
        public const String itgenogn548 = "itgenogn548";
        public const String itgenogn549 = "itgenogn549";
        public const String itgenogn550 = "itgenogn550";
        public const String itgenogn551 = "itgenogn551";
        public const String itgenogn552 = "itgenogn552";
        public const String itgenogn553 = "itgenogn553";
        public const String itgenogn554 = "itgenogn554";
        public const String itgenogn555 = "itgenogn555";
        public const String itgenogn556 = "itgenogn556";
        public const String itgenogn557 = "itgenogn557";
        public const String itgenogn558 = "itgenogn558";
        public const String itgenogn559 = "itgenogn559";
        public const String itgenogn560 = "itgenogn560";
        public const String itgenogn561 = "itgenogn561";
        public const String itgenogn562 = "itgenogn562";
        public const String itgenogn563 = "itgenogn563";
        public const String itgenogn564 = "itgenogn564";
        public const String itgenogn565 = "itgenogn565";
        public const String itgenogn566 = "itgenogn566";
        public const String itgenogn567 = "itgenogn567";
        public const String itgenogn568 = "itgenogn568";
        public const String itgenogn569 = "itgenogn569";
        public const String itgenogn570 = "itgenogn570";
        public const String itgenogn571 = "itgenogn571";
        public const String itgenogn572 = "itgenogn572";
        public const String itgenogn573 = "itgenogn573";
        public const String itgenogn574 = "itgenogn574";
        public const String itgenogn575 = "itgenogn575";
        public const String itgenogn576 = "itgenogn576";
        public const String itgenogn577 = "itgenogn577";
        public const String itgenogn578 = "itgenogn578";
        public const String itgenogn579 = "itgenogn579";
        public const String itgenogn580 = "itgenogn580";
        public const String itgenogn581 = "itgenogn581";
        public const String itgenogn582 = "itgenogn582";
        public const String itgenogn583 = "itgenogn583";
        public const String itgenogn584 = "itgenogn584";
        public const String itgenogn585 = "itgenogn585";
        public const String itgenogn586 = "itgenogn586";
        public const String itgenogn587 = "itgenogn587";
        public const String itgenogn588 = "itgenogn588";
        public const String itgenogn589 = "itgenogn589";
        public const String itgenogn590 = "itgenogn590";
        public const String itgenogn591 = "itgenogn591";
        public const String itgenogn592 = "itgenogn592";
        public const String itgenogn593 = "itgenogn593";
        public const String itgenogn594 = "itgenogn594";
        public const String itgenogn595 = "itgenogn595";
        public const String itgenogn596 = "itgenogn596";
        public const String itgenogn597 = "itgenogn597";
        public const String itgenogn598 = "itgenogn598";
        public const String itgenogn599 = "itgenogn599";
        public const String itgenogn600 = "itgenogn600";
        public const String itgenogn601 = "itgenogn601";
        public const String itgenogn602 = "itgenogn602";
        public const String itgenogn603 = "itgenogn603";
        public const String itgenogn604 = "itgenogn604";
        public const String itgenogn605 = "itgenogn605";
        public const String itgenogn606 = "itgenogn606";
        public const String itgenogn607 = "itgenogn607";
        public const String itgenogn608 = "itgenogn608";
        public const String itgenogn609 = "itgenogn609";
        public const String itgenogn610 = "itgenogn610";
        public const String itgenogn611 = "itgenogn611";
        public const String itgenogn612 = "itgenogn612";
        public const String itgenogn613 = "itgenogn613";
        public const String itgenogn614 = "itgenogn614";
        public const String itgenogn615 = "itgenogn615";
        public const String itgenogn616 = "itgenogn616";
        public const String itgenogn617 = "itgenogn617";
        public const String itgenogn618 = "itgenogn618";
        public const String itgenogn619 = "itgenogn619";
        public const String itgenogn620 = "itgenogn620";
        public const String itgenogn621 = "itgenogn621";
        public const String itgenogn622 = "itgenogn622";
        public const String itgenogn623 = "itgenogn623";
        public const String itgenogn624 = "itgenogn624";
        public const String itgenogn625 = "itgenogn625";
        public const String itgenogn626 = "itgenogn626";
        public const String itgenogn627 = "itgenogn627";
        public const String itgenogn628 = "itgenogn628";
        public const String itgenogn629 = "itgenogn629";
        public const String itgenogn630 = "itgenogn630";
        public const String itgenogn631 = "itgenogn631";
        public const String itgenogn632 = "itgenogn632";
        public const String itgenogn633 = "itgenogn633";
        public const String itgenogn634 = "itgenogn634";
        public const String itgenogn635 = "itgenogn635";
        public const String itgenogn636 = "itgenogn636";
        public const String itgenogn637 = "itgenogn637";
        public const String itgenogn638 = "itgenogn638";
        public const String itgenogn639 = "itgenogn639";
        public const String itgenogn640 = "itgenogn640";
        public const String itgenogn641 = "itgenogn641";
        public const String itgenogn642 = "itgenogn642";
        public const String itgenogn643 = "itgenogn643";
        public const String itgenogn644 = "itgenogn644";
        public const String itgenogn645 = "itgenogn645";
        public const String itgenogn646 = "itgenogn646";
        public const String itgenogn647 = "itgenogn647";
        public const String itgenogn648 = "itgenogn648";
        public const String itgenogn649 = "itgenogn649";
        public const String itgenogn650 = "itgenogn650";
        public const String itgenogn651 = "itgenogn651";
        public const String itgenogn652 = "itgenogn652";
        public const String itgenogn653 = "itgenogn653";
        public const String itgenogn654 = "itgenogn654";
        public const String itgenogn655 = "itgenogn655";
        public const String itgenogn656 = "itgenogn656";
        public const String itgenogn657 = "itgenogn657";
        public const String itgenogn658 = "itgenogn658";
        public const String itgenogn659 = "itgenogn659";
        public const String itgenogn660 = "itgenogn660";
        public const String itgenogn661 = "itgenogn661";
        public const String itgenogn662 = "itgenogn662";
        public const String itgenogn663 = "itgenogn663";
        public const String itgenogn664 = "itgenogn664";
        public const String itgenogn665 = "itgenogn665";
        public const String itgenogn666 = "itgenogn666";
        public const String itgenogn667 = "itgenogn667";
        public const String itgenogn668 = "itgenogn668";
        public const String itgenogn669 = "itgenogn669";
        public const String itgenogn670 = "itgenogn670";
        public const String itgenogn671 = "itgenogn671";
        public const String itgenogn672 = "itgenogn672";
        /// <summary>
        /// Three single-number skips sit in this stretch. 673 has no constant, 677 falls between
        /// 676 and 678, and 681 falls between 680 and 682.
        /// </summary>
        public const String itgenogn674 = "itgenogn674";
        public const String itgenogn675 = "itgenogn675";
        public const String itgenogn676 = "itgenogn676";
        public const String itgenogn678 = "itgenogn678";
        public const String itgenogn679 = "itgenogn679";
        public const String itgenogn680 = "itgenogn680";
        public const String itgenogn682 = "itgenogn682";
        public const String itgenogn683 = "itgenogn683";
        public const String itgenogn684 = "itgenogn684";
        public const String itgenogn685 = "itgenogn685";
        public const String itgenogn686 = "itgenogn686";
        public const String itgenogn687 = "itgenogn687";
        public const String itgenogn688 = "itgenogn688";
        public const String itgenogn689 = "itgenogn689";
        public const String itgenogn690 = "itgenogn690";
        public const String itgenogn691 = "itgenogn691";
        public const String itgenogn692 = "itgenogn692";
        public const String itgenogn693 = "itgenogn693";
        public const String itgenogn694 = "itgenogn694";
        public const String itgenogn695 = "itgenogn695";
        public const String itgenogn696 = "itgenogn696";
        public const String itgenogn697 = "itgenogn697";
        public const String itgenogn698 = "itgenogn698";
        public const String itgenogn699 = "itgenogn699";
        public const String itgenogn700 = "itgenogn700";
        public const String itgenogn701 = "itgenogn701";
        public const String itgenogn702 = "itgenogn702";
        public const String itgenogn703 = "itgenogn703";
        public const String itgenogn704 = "itgenogn704";
        public const String itgenogn705 = "itgenogn705";
        public const String itgenogn706 = "itgenogn706";
        public const String itgenogn707 = "itgenogn707";
        public const String itgenogn708 = "itgenogn708";
        public const String itgenogn709 = "itgenogn709";
        public const String itgenogn710 = "itgenogn710";
        public const String itgenogn711 = "itgenogn711";
        public const String itgenogn712 = "itgenogn712";
        public const String itgenogn713 = "itgenogn713";
        public const String itgenogn714 = "itgenogn714";
        public const String itgenogn715 = "itgenogn715";
        public const String itgenogn716 = "itgenogn716";
        public const String itgenogn717 = "itgenogn717";
        public const String itgenogn718 = "itgenogn718";
        /// <summary>
        /// ogn jumps from 718 to 721, leaving 719 and 720 unused. The run then continues without a
        /// break to 786.
        /// </summary>
        public const String itgenogn721 = "itgenogn721";
        public const String itgenogn722 = "itgenogn722";
        public const String itgenogn723 = "itgenogn723";
        public const String itgenogn724 = "itgenogn724";
        public const String itgenogn725 = "itgenogn725";
        public const String itgenogn726 = "itgenogn726";
        public const String itgenogn727 = "itgenogn727";
        public const String itgenogn728 = "itgenogn728";
        public const String itgenogn729 = "itgenogn729";
        public const String itgenogn730 = "itgenogn730";
        public const String itgenogn731 = "itgenogn731";
        public const String itgenogn732 = "itgenogn732";
        public const String itgenogn733 = "itgenogn733";
        public const String itgenogn734 = "itgenogn734";
        public const String itgenogn735 = "itgenogn735";
        public const String itgenogn736 = "itgenogn736";
        public const String itgenogn737 = "itgenogn737";
        public const String itgenogn738 = "itgenogn738";
        public const String itgenogn739 = "itgenogn739";
        public const String itgenogn740 = "itgenogn740";
        public const String itgenogn741 = "itgenogn741";
        public const String itgenogn742 = "itgenogn742";
        public const String itgenogn743 = "itgenogn743";
        public const String itgenogn744 = "itgenogn744";
        public const String itgenogn745 = "itgenogn745";
        public const String itgenogn746 = "itgenogn746";
        public const String itgenogn747 = "itgenogn747";
        public const String itgenogn748 = "itgenogn748";
        public const String itgenogn749 = "itgenogn749";
        public const String itgenogn750 = "itgenogn750";
        public const String itgenogn751 = "itgenogn751";
        public const String itgenogn752 = "itgenogn752";
        public const String itgenogn753 = "itgenogn753";
        public const String itgenogn754 = "itgenogn754";
        public const String itgenogn755 = "itgenogn755";
        public const String itgenogn756 = "itgenogn756";
        public const String itgenogn757 = "itgenogn757";
        public const String itgenogn758 = "itgenogn758";
        public const String itgenogn759 = "itgenogn759";
        public const String itgenogn760 = "itgenogn760";
        public const String itgenogn761 = "itgenogn761";
        public const String itgenogn762 = "itgenogn762";
        public const String itgenogn763 = "itgenogn763";
        public const String itgenogn764 = "itgenogn764";
        public const String itgenogn765 = "itgenogn765";
        public const String itgenogn766 = "itgenogn766";
        public const String itgenogn767 = "itgenogn767";
        public const String itgenogn768 = "itgenogn768";
        public const String itgenogn769 = "itgenogn769";
        public const String itgenogn770 = "itgenogn770";
        public const String itgenogn771 = "itgenogn771";
        public const String itgenogn772 = "itgenogn772";
        public const String itgenogn773 = "itgenogn773";
        public const String itgenogn774 = "itgenogn774";
        public const String itgenogn775 = "itgenogn775";
        public const String itgenogn776 = "itgenogn776";
        public const String itgenogn777 = "itgenogn777";
        public const String itgenogn778 = "itgenogn778";
        public const String itgenogn779 = "itgenogn779";
        public const String itgenogn780 = "itgenogn780";
        public const String itgenogn781 = "itgenogn781";
        public const String itgenogn782 = "itgenogn782";
        public const String itgenogn783 = "itgenogn783";
        public const String itgenogn784 = "itgenogn784";
        public const String itgenogn785 = "itgenogn785";
        public const String itgenogn786 = "itgenogn786";
        /// <summary>
        /// 787 and 788 have no constant. The block from 789 to 806 is the last one before the large
        /// skip.
        /// </summary>
        public const String itgenogn789 = "itgenogn789";
        public const String itgenogn790 = "itgenogn790";
        public const String itgenogn791 = "itgenogn791";
        public const String itgenogn792 = "itgenogn792";
        public const String itgenogn793 = "itgenogn793";
        public const String itgenogn794 = "itgenogn794";
        public const String itgenogn795 = "itgenogn795";
        public const String itgenogn796 = "itgenogn796";
        public const String itgenogn797 = "itgenogn797";
        public const String itgenogn798 = "itgenogn798";
        public const String itgenogn799 = "itgenogn799";
        public const String itgenogn800 = "itgenogn800";
        public const String itgenogn801 = "itgenogn801";
        public const String itgenogn802 = "itgenogn802";
        public const String itgenogn803 = "itgenogn803";
        public const String itgenogn804 = "itgenogn804";
        public const String itgenogn805 = "itgenogn805";
        public const String itgenogn806 = "itgenogn806";
        /// <summary>
        /// ogn jumps from 806 straight to 900, leaving 807 to 899 unused. From here the codes run
        /// without a break to 999, a block of 100.
        /// </summary>
        public const String itgenogn900 = "itgenogn900";
        public const String itgenogn901 = "itgenogn901";
        public const String itgenogn902 = "itgenogn902";
        public const String itgenogn903 = "itgenogn903";
        public const String itgenogn904 = "itgenogn904";
        public const String itgenogn905 = "itgenogn905";
        public const String itgenogn906 = "itgenogn906";
        public const String itgenogn907 = "itgenogn907";
        public const String itgenogn908 = "itgenogn908";
        public const String itgenogn909 = "itgenogn909";
        public const String itgenogn910 = "itgenogn910";
        public const String itgenogn911 = "itgenogn911";
        public const String itgenogn912 = "itgenogn912";
        public const String itgenogn913 = "itgenogn913";
        public const String itgenogn914 = "itgenogn914";
        public const String itgenogn915 = "itgenogn915";
        public const String itgenogn916 = "itgenogn916";
        public const String itgenogn917 = "itgenogn917";
        public const String itgenogn918 = "itgenogn918";
        public const String itgenogn919 = "itgenogn919";
        public const String itgenogn920 = "itgenogn920";
        public const String itgenogn921 = "itgenogn921";
        public const String itgenogn922 = "itgenogn922";
        public const String itgenogn923 = "itgenogn923";
        public const String itgenogn924 = "itgenogn924";
        public const String itgenogn925 = "itgenogn925";
        public const String itgenogn926 = "itgenogn926";
        public const String itgenogn927 = "itgenogn927";
        public const String itgenogn928 = "itgenogn928";
        public const String itgenogn929 = "itgenogn929";
        public const String itgenogn930 = "itgenogn930";
        public const String itgenogn931 = "itgenogn931";
        public const String itgenogn932 = "itgenogn932";
        public const String itgenogn933 = "itgenogn933";
        public const String itgenogn934 = "itgenogn934";
        public const String itgenogn935 = "itgenogn935";
        public const String itgenogn936 = "itgenogn936";
        public const String itgenogn937 = "itgenogn937";
        public const String itgenogn938 = "itgenogn938";
        public const String itgenogn939 = "itgenogn939";
        public const String itgenogn940 = "itgenogn940";
        public const String itgenogn941 = "itgenogn941";
        public const String itgenogn942 = "itgenogn942";
        public const String itgenogn943 = "itgenogn943";
        public const String itgenogn944 = "itgenogn944";
        public const String itgenogn945 = "itgenogn945";
        public const String itgenogn946 = "itgenogn946";
        public const String itgenogn947 = "itgenogn947";
        public const String itgenogn948 = "itgenogn948";
        public const String itgenogn949 = "itgenogn949";
        public const String itgenogn950 = "itgenogn950";
        public const String itgenogn951 = "itgenogn951";
        public const String itgenogn952 = "itgenogn952";
        public const String itgenogn953 = "itgenogn953";
        public const String itgenogn954 = "itgenogn954";
        public const String itgenogn955 = "itgenogn955";
        public const String itgenogn956 = "itgenogn956";
        public const String itgenogn957 = "itgenogn957";
        public const String itgenogn958 = "itgenogn958";
        public const String itgenogn959 = "itgenogn959";
        public const String itgenogn960 = "itgenogn960";
        public const String itgenogn961 = "itgenogn961";
        public const String itgenogn962 = "itgenogn962";
        public const String itgenogn963 = "itgenogn963";
        public const String itgenogn964 = "itgenogn964";
        public const String itgenogn965 = "itgenogn965";
        public const String itgenogn966 = "itgenogn966";
        public const String itgenogn967 = "itgenogn967";
        public const String itgenogn968 = "itgenogn968";
        public const String itgenogn969 = "itgenogn969";
        public const String itgenogn970 = "itgenogn970";
        public const String itgenogn971 = "itgenogn971";
        public const String itgenogn972 = "itgenogn972";
        public const String itgenogn973 = "itgenogn973";
        public const String itgenogn974 = "itgenogn974";
        public const String itgenogn975 = "itgenogn975";
        public const String itgenogn976 = "itgenogn976";
        public const String itgenogn977 = "itgenogn977";
        public const String itgenogn978 = "itgenogn978";
        public const String itgenogn979 = "itgenogn979";
        public const String itgenogn980 = "itgenogn980";
        public const String itgenogn981 = "itgenogn981";
        public const String itgenogn982 = "itgenogn982";
        public const String itgenogn983 = "itgenogn983";
        public const String itgenogn984 = "itgenogn984";
        public const String itgenogn985 = "itgenogn985";
        public const String itgenogn986 = "itgenogn986";
        public const String itgenogn987 = "itgenogn987";
        public const String itgenogn988 = "itgenogn988";
        public const String itgenogn989 = "itgenogn989";
        public const String itgenogn990 = "itgenogn990";
        public const String itgenogn991 = "itgenogn991";
        public const String itgenogn992 = "itgenogn992";
        public const String itgenogn993 = "itgenogn993";
        public const String itgenogn994 = "itgenogn994";
        public const String itgenogn995 = "itgenogn995";
        public const String itgenogn996 = "itgenogn996";
        public const String itgenogn997 = "itgenogn997";
        public const String itgenogn998 = "itgenogn998";
        public const String itgenogn999 = "itgenogn999";
        /// <summary>
        /// The ogo group covers 001 to 006. Its name differs from the ogn group above by one
        /// letter, so a new code must be filed under the intended segment.
        /// </summary>
        public const String itgenogo001 = "itgenogo001";
        public const String itgenogo002 = "itgenogo002";
        public const String itgenogo003 = "itgenogo003";
        public const String itgenogo004 = "itgenogo004";
        public const String itgenogo005 = "itgenogo005";
        public const String itgenogo006 = "itgenogo006";
        /// <summary>
        /// The pkt codes run 001 to 003. The pld group below starts at 008 rather than 001 and ends
        /// at 011.
        /// </summary>
        public const String itgenpkt001 = "itgenpkt001";
        public const String itgenpkt002 = "itgenpkt002";
        public const String itgenpkt003 = "itgenpkt003";
        public const String itgenpld008 = "itgenpld008";
        public const String itgenpld009 = "itgenpld009";
        public const String itgenpld010 = "itgenpld010";
        public const String itgenpld011 = "itgenpld011";
        public const String itgenplm001 = "itgenplm001";
        /// <summary>
        /// The qrr codes run 001 to 013 in one unbroken block.
        /// </summary>
        public const String itgenqrr001 = "itgenqrr001";
        public const String itgenqrr002 = "itgenqrr002";
        public const String itgenqrr003 = "itgenqrr003";
        public const String itgenqrr004 = "itgenqrr004";
        public const String itgenqrr005 = "itgenqrr005";
        public const String itgenqrr006 = "itgenqrr006";
        public const String itgenqrr007 = "itgenqrr007";
        public const String itgenqrr008 = "itgenqrr008";
        public const String itgenqrr009 = "itgenqrr009";
        public const String itgenqrr010 = "itgenqrr010";
        public const String itgenqrr011 = "itgenqrr011";
        public const String itgenqrr012 = "itgenqrr012";
        public const String itgenqrr013 = "itgenqrr013";
        /// <summary>
        /// rpd has one code and rtn has two. The rrd group starts at 011 and has only 011 to 013.
        /// </summary>
        public const String itgenrpd001 = "itgenrpd001";
        public const String itgenrrd011 = "itgenrrd011";
        public const String itgenrrd012 = "itgenrrd012";
        public const String itgenrrd013 = "itgenrrd013";
        public const String itgenrtn001 = "itgenrtn001";
        public const String itgenrtn002 = "itgenrtn002";
        /// <summary>
        /// The rtr numbering has many gaps. After 001 and 002 it goes to 004, then 007, then 012.
        /// Any new rtr number should be checked against these lines, since the next free number is
        /// not simply one past the last.
        /// </summary>
        public const String itgenrtr001 = "itgenrtr001";
        public const String itgenrtr002 = "itgenrtr002";
        public const String itgenrtr004 = "itgenrtr004";
        public const String itgenrtr007 = "itgenrtr007";
        public const String itgenrtr012 = "itgenrtr012";
        public const String itgenrtr013 = "itgenrtr013";
        public const String itgenrtr014 = "itgenrtr014";
        public const String itgenrtr015 = "itgenrtr015";
        public const String itgenrtr017 = "itgenrtr017";
        public const String itgenrtr018 = "itgenrtr018";
        public const String itgenrtr019 = "itgenrtr019";
        public const String itgenrtr020 = "itgenrtr020";
        public const String itgenrtr021 = "itgenrtr021";
        public const String itgenrtr022 = "itgenrtr022";
        public const String itgenrtr023 = "itgenrtr023";
        /// <summary>
        /// rtr moves from 023 to 026 and later from 033 to 035, so 024, 025 and 034 are free.
        /// </summary>
        public const String itgenrtr026 = "itgenrtr026";
        public const String itgenrtr027 = "itgenrtr027";
        public const String itgenrtr028 = "itgenrtr028";
        public const String itgenrtr029 = "itgenrtr029";
        public const String itgenrtr030 = "itgenrtr030";
        public const String itgenrtr031 = "itgenrtr031";
        public const String itgenrtr032 = "itgenrtr032";
        public const String itgenrtr033 = "itgenrtr033";
        public const String itgenrtr035 = "itgenrtr035";
        public const String itgenrtr036 = "itgenrtr036";
        public const String itgenrtr039 = "itgenrtr039";
        public const String itgenrtr040 = "itgenrtr040";
        public const String itgenrtr041 = "itgenrtr041";
        public const String itgenrtr042 = "itgenrtr042";
        public const String itgenrtr043 = "itgenrtr043";
        public const String itgenrtr044 = "itgenrtr044";
        public const String itgenrtr045 = "itgenrtr045";
        public const String itgenrtr046 = "itgenrtr046";
        public const String itgenrtr047 = "itgenrtr047";
        public const String itgenrtr048 = "itgenrtr048";
        public const String itgenrtr049 = "itgenrtr049";
        /// <summary>
        /// rtr moves from 049 to 051 and then from 052 to 055, so 050, 053 and 054 have no constant
        /// here.
        /// </summary>
        public const String itgenrtr051 = "itgenrtr051";
        public const String itgenrtr052 = "itgenrtr052";
        public const String itgenrtr055 = "itgenrtr055";
        public const String itgenrtr056 = "itgenrtr056";
        public const String itgenrtr057 = "itgenrtr057";
        public const String itgenrtr058 = "itgenrtr058";
        public const String itgenrtr059 = "itgenrtr059";
        public const String itgenrtr060 = "itgenrtr060";
        public const String itgenrtr061 = "itgenrtr061";
        public const String itgenrtr062 = "itgenrtr062";
        public const String itgenrtr063 = "itgenrtr063";
        public const String itgenrtr064 = "itgenrtr064";
        public const String itgenrtr065 = "itgenrtr065";
        public const String itgenrtr066 = "itgenrtr066";
        public const String itgenrtr067 = "itgenrtr067";
        public const String itgenrtr068 = "itgenrtr068";
        public const String itgenrtr069 = "itgenrtr069";
        public const String itgenrtr070 = "itgenrtr070";
        public const String itgenrtr071 = "itgenrtr071";
        public const String itgenrtr072 = "itgenrtr072";
        public const String itgenrtr073 = "itgenrtr073";
        public const String itgenrtr074 = "itgenrtr074";
        public const String itgenrtr075 = "itgenrtr075";
        public const String itgenrtr076 = "itgenrtr076";
        public const String itgenrtr077 = "itgenrtr077";
        /// <summary>
        /// The longest rtr skip is here: 077 is followed by 082, leaving 078 to 081 unused. Later,
        /// 125 and 129 are also skipped.
        /// </summary>
        public const String itgenrtr082 = "itgenrtr082";
        public const String itgenrtr083 = "itgenrtr083";
        public const String itgenrtr084 = "itgenrtr084";
        public const String itgenrtr085 = "itgenrtr085";
        public const String itgenrtr086 = "itgenrtr086";
        public const String itgenrtr087 = "itgenrtr087";
        public const String itgenrtr088 = "itgenrtr088";
        public const String itgenrtr089 = "itgenrtr089";
        public const String itgenrtr090 = "itgenrtr090";
        public const String itgenrtr091 = "itgenrtr091";
        public const String itgenrtr092 = "itgenrtr092";
        public const String itgenrtr093 = "itgenrtr093";
        public const String itgenrtr094 = "itgenrtr094";
        public const String itgenrtr095 = "itgenrtr095";
        public const String itgenrtr096 = "itgenrtr096";
        public const String itgenrtr097 = "itgenrtr097";
        public const String itgenrtr098 = "itgenrtr098";
        public const String itgenrtr099 = "itgenrtr099";
        public const String itgenrtr100 = "itgenrtr100";
        public const String itgenrtr101 = "itgenrtr101";
        public const String itgenrtr102 = "itgenrtr102";
        public const String itgenrtr103 = "itgenrtr103";
        public const String itgenrtr104 = "itgenrtr104";
        public const String itgenrtr105 = "itgenrtr105";
        public const String itgenrtr106 = "itgenrtr106";
        public const String itgenrtr107 = "itgenrtr107";
        public const String itgenrtr108 = "itgenrtr108";
        public const String itgenrtr109 = "itgenrtr109";
        public const String itgenrtr110 = "itgenrtr110";
        public const String itgenrtr111 = "itgenrtr111";
        public const String itgenrtr112 = "itgenrtr112";
        public const String itgenrtr113 = "itgenrtr113";
        public const String itgenrtr114 = "itgenrtr114";
        public const String itgenrtr115 = "itgenrtr115";
        public const String itgenrtr116 = "itgenrtr116";
        public const String itgenrtr117 = "itgenrtr117";
        public const String itgenrtr118 = "itgenrtr118";
        public const String itgenrtr119 = "itgenrtr119";
        public const String itgenrtr120 = "itgenrtr120";
        public const String itgenrtr121 = "itgenrtr121";
        public const String itgenrtr122 = "itgenrtr122";
        public const String itgenrtr123 = "itgenrtr123";
        public const String itgenrtr124 = "itgenrtr124";
        public const String itgenrtr126 = "itgenrtr126";
        public const String itgenrtr127 = "itgenrtr127";
        public const String itgenrtr128 = "itgenrtr128";
        public const String itgenrtr130 = "itgenrtr130";
        public const String itgenrtr131 = "itgenrtr131";
        public const String itgenrtr132 = "itgenrtr132";
        public const String itgenrtr133 = "itgenrtr133";
        public const String itgenrtr134 = "itgenrtr134";
        public const String itgenrtr135 = "itgenrtr135";
        public const String itgenrtr136 = "itgenrtr136";
        /// <summary>
        /// The ssr group starts at 542 and covers only 542 to 545. It is placed ahead of sdt and
        /// sth, so the groups are not in strict alphabetical order. Declaration order has no effect
        /// on constants.
        /// </summary>
        public const String itgenssr542 = "itgenssr542";
        public const String itgenssr543 = "itgenssr543";
        public const String itgenssr544 = "itgenssr544";
        public const String itgenssr545 = "itgenssr545";
        public const String itgensdt001 = "itgensdt001";
        public const String itgensth001 = "itgensth001";
        /// <summary>
        /// The tcn codes run 001 to 021 without a break. tdm then covers 001 to 007 and tdt covers
        /// 001 and 002.
        /// </summary>
        public const String itgentcn001 = "itgentcn001";
        public const String itgentcn002 = "itgentcn002";
        public const String itgentcn003 = "itgentcn003";
        public const String itgentcn004 = "itgentcn004";
        public const String itgentcn005 = "itgentcn005";
        public const String itgentcn006 = "itgentcn006";
        public const String itgentcn007 = "itgentcn007";
        public const String itgentcn008 = "itgentcn008";
        public const String itgentcn009 = "itgentcn009";
        public const String itgentcn010 = "itgentcn010";
        public const String itgentcn011 = "itgentcn011";
        public const String itgentcn012 = "itgentcn012";
        public const String itgentcn013 = "itgentcn013";
        public const String itgentcn014 = "itgentcn014";
        public const String itgentcn015 = "itgentcn015";
        public const String itgentcn016 = "itgentcn016";
        public const String itgentcn017 = "itgentcn017";
        public const String itgentcn018 = "itgentcn018";
        public const String itgentcn019 = "itgentcn019";
        public const String itgentcn020 = "itgentcn020";
        public const String itgentcn021 = "itgentcn021";
        public const String itgentdm001 = "itgentdm001";
        public const String itgentdm002 = "itgentdm002";
        public const String itgentdm003 = "itgentdm003";
        public const String itgentdm004 = "itgentdm004";
        public const String itgentdm005 = "itgentdm005";
        public const String itgentdm006 = "itgentdm006";
        public const String itgentdm007 = "itgentdm007";
        public const String itgentdt001 = "itgentdt001";
        public const String itgentdt002 = "itgentdt002";
        /// <summary>
        /// The tct group holds 001, 002, 014 and 015 only. It sits after tdt in the file, which has
        /// no effect on how the constants resolve.
        /// </summary>
        public const String itgentct001 = "itgentct001";
        public const String itgentct002 = "itgentct002";
        public const String itgentct014 = "itgentct014";
        public const String itgentct015 = "itgentct015";
        public const String itgentpt001 = "itgentpt001";
        public const String itgentsa001 = "itgentsa001";
        /// <summary>
        /// tsr numbering skips 005 and 006 just below, where 004 is followed by 007. It also skips
        /// 020 and 028 further down.
        /// </summary>
        public const String itgentsr001 = "itgentsr001";
        public const String itgentsr002 = "itgentsr002";
        public const String itgentsr003 = "itgentsr003";
        public const String itgentsr004 = "itgentsr004";
        public const String itgentsr007 = "itgentsr007";
        public const String itgentsr008 = "itgentsr008";
        public const String itgentsr009 = "itgentsr009";
        public const String itgentsr010 = "itgentsr010";
        public const String itgentsr011 = "itgentsr011";
        public const String itgentsr012 = "itgentsr012";
        public const String itgentsr013 = "itgentsr013";
        public const String itgentsr014 = "itgentsr014";
        public const String itgentsr015 = "itgentsr015";
        public const String itgentsr016 = "itgentsr016";
        public const String itgentsr017 = "itgentsr017";
        public const String itgentsr018 = "itgentsr018";
        public const String itgentsr019 = "itgentsr019";
        public const String itgentsr021 = "itgentsr021";
        public const String itgentsr022 = "itgentsr022";
        public const String itgentsr023 = "itgentsr023";
        public const String itgentsr024 = "itgentsr024";
        public const String itgentsr025 = "itgentsr025";
        public const String itgentsr026 = "itgentsr026";
        public const String itgentsr027 = "itgentsr027";
        /// <summary>
        /// From 029 the tsr codes run unbroken to 240. That block is 212 constants, since 240 - 29
        /// + 1 = 212.
        /// </summary>
        public const String itgentsr029 = "itgentsr029";
        public const String itgentsr030 = "itgentsr030";
        public const String itgentsr031 = "itgentsr031";
        public const String itgentsr032 = "itgentsr032";
        public const String itgentsr033 = "itgentsr033";
        public const String itgentsr034 = "itgentsr034";
        public const String itgentsr035 = "itgentsr035";
        public const String itgentsr036 = "itgentsr036";
        public const String itgentsr037 = "itgentsr037";
        public const String itgentsr038 = "itgentsr038";
        public const String itgentsr039 = "itgentsr039";
        public const String itgentsr040 = "itgentsr040";
        public const String itgentsr041 = "itgentsr041";
        public const String itgentsr042 = "itgentsr042";
        public const String itgentsr043 = "itgentsr043";
        public const String itgentsr044 = "itgentsr044";
        public const String itgentsr045 = "itgentsr045";
        public const String itgentsr046 = "itgentsr046";
        public const String itgentsr047 = "itgentsr047";
        public const String itgentsr048 = "itgentsr048";
        public const String itgentsr049 = "itgentsr049";
        public const String itgentsr050 = "itgentsr050";
        public const String itgentsr051 = "itgentsr051";
        public const String itgentsr052 = "itgentsr052";
        public const String itgentsr053 = "itgentsr053";
        public const String itgentsr054 = "itgentsr054";
        public const String itgentsr055 = "itgentsr055";
        public const String itgentsr056 = "itgentsr056";
        public const String itgentsr057 = "itgentsr057";
        public const String itgentsr058 = "itgentsr058";
        public const String itgentsr059 = "itgentsr059";
        public const String itgentsr060 = "itgentsr060";
        public const String itgentsr061 = "itgentsr061";
        public const String itgentsr062 = "itgentsr062";
        public const String itgentsr063 = "itgentsr063";
        public const String itgentsr064 = "itgentsr064";
        public const String itgentsr065 = "itgentsr065";
        public const String itgentsr066 = "itgentsr066";
        public const String itgentsr067 = "itgentsr067";
        public const String itgentsr068 = "itgentsr068";
        public const String itgentsr069 = "itgentsr069";
        public const String itgentsr070 = "itgentsr070";
        public const String itgentsr071 = "itgentsr071";
        public const String itgentsr072 = "itgentsr072";
        public const String itgentsr073 = "itgentsr073";
        public const String itgentsr074 = "itgentsr074";
        public const String itgentsr075 = "itgentsr075";
        public const String itgentsr076 = "itgentsr076";
        public const String itgentsr077 = "itgentsr077";
        public const String itgentsr078 = "itgentsr078";
        public const String itgentsr079 = "itgentsr079";
        public const String itgentsr080 = "itgentsr080";
        public const String itgentsr081 = "itgentsr081";
        public const String itgentsr082 = "itgentsr082";
        public const String itgentsr083 = "itgentsr083";
        public const String itgentsr084 = "itgentsr084";
        public const String itgentsr085 = "itgentsr085";
        public const String itgentsr086 = "itgentsr086";
        public const String itgentsr087 = "itgentsr087";
        public const String itgentsr088 = "itgentsr088";
        public const String itgentsr089 = "itgentsr089";
        public const String itgentsr090 = "itgentsr090";
        public const String itgentsr091 = "itgentsr091";
        public const String itgentsr092 = "itgentsr092";
        public const String itgentsr093 = "itgentsr093";
        public const String itgentsr094 = "itgentsr094";
        public const String itgentsr095 = "itgentsr095";
        public const String itgentsr096 = "itgentsr096";
        public const String itgentsr097 = "itgentsr097";
        public const String itgentsr098 = "itgentsr098";
        public const String itgentsr099 = "itgentsr099";
        public const String itgentsr100 = "itgentsr100";
        public const String itgentsr101 = "itgentsr101";
        public const String itgentsr102 = "itgentsr102";
        public const String itgentsr103 = "itgentsr103";
        public const String itgentsr104 = "itgentsr104";
        public const String itgentsr105 = "itgentsr105";
        public const String itgentsr106 = "itgentsr106";
        public const String itgentsr107 = "itgentsr107";
        public const String itgentsr108 = "itgentsr108";
        public const String itgentsr109 = "itgentsr109";
        public const String itgentsr110 = "itgentsr110";
        public const String itgentsr111 = "itgentsr111";
        public const String itgentsr112 = "itgentsr112";
        public const String itgentsr113 = "itgentsr113";
        public const String itgentsr114 = "itgentsr114";
        public const String itgentsr115 = "itgentsr115";
        public const String itgentsr116 = "itgentsr116";
        public const String itgentsr117 = "itgentsr117";
        public const String itgentsr118 = "itgentsr118";
        public const String itgentsr119 = "itgentsr119";
        public const String itgentsr120 = "itgentsr120";
        public const String itgentsr121 = "itgentsr121";
        public const String itgentsr122 = "itgentsr122";
        public const String itgentsr123 = "itgentsr123";
        public const String itgentsr124 = "itgentsr124";
        public const String itgentsr125 = "itgentsr125";
        public const String itgentsr126 = "itgentsr126";
        public const String itgentsr127 = "itgentsr127";
        public const String itgentsr128 = "itgentsr128";
        public const String itgentsr129 = "itgentsr129";
        public const String itgentsr130 = "itgentsr130";
        public const String itgentsr131 = "itgentsr131";
        public const String itgentsr132 = "itgentsr132";
        public const String itgentsr133 = "itgentsr133";
        public const String itgentsr134 = "itgentsr134";
        public const String itgentsr135 = "itgentsr135";
        public const String itgentsr136 = "itgentsr136";
        public const String itgentsr137 = "itgentsr137";
        public const String itgentsr138 = "itgentsr138";
        public const String itgentsr139 = "itgentsr139";
        public const String itgentsr140 = "itgentsr140";
        public const String itgentsr141 = "itgentsr141";
        public const String itgentsr142 = "itgentsr142";
        public const String itgentsr143 = "itgentsr143";
        public const String itgentsr144 = "itgentsr144";
        public const String itgentsr145 = "itgentsr145";
        public const String itgentsr146 = "itgentsr146";
        public const String itgentsr147 = "itgentsr147";
        public const String itgentsr148 = "itgentsr148";
        public const String itgentsr149 = "itgentsr149";
        public const String itgentsr150 = "itgentsr150";
        public const String itgentsr151 = "itgentsr151";
        public const String itgentsr152 = "itgentsr152";
        public const String itgentsr153 = "itgentsr153";
        public const String itgentsr154 = "itgentsr154";
        public const String itgentsr155 = "itgentsr155";
        public const String itgentsr156 = "itgentsr156";
        public const String itgentsr157 = "itgentsr157";
        public const String itgentsr158 = "itgentsr158";
        public const String itgentsr159 = "itgentsr159";
        public const String itgentsr160 = "itgentsr160";
        public const String itgentsr161 = "itgentsr161";
        public const String itgentsr162 = "itgentsr162";
        public const String itgentsr163 = "itgentsr163";
        public const String itgentsr164 = "itgentsr164";
        public const String itgentsr165 = "itgentsr165";
        public const String itgentsr166 = "itgentsr166";
        public const String itgentsr167 = "itgentsr167";
        public const String itgentsr168 = "itgentsr168";
        public const String itgentsr169 = "itgentsr169";
        public const String itgentsr170 = "itgentsr170";
        public const String itgentsr171 = "itgentsr171";
        public const String itgentsr172 = "itgentsr172";
        public const String itgentsr173 = "itgentsr173";
        public const String itgentsr174 = "itgentsr174";
        public const String itgentsr175 = "itgentsr175";
        public const String itgentsr176 = "itgentsr176";
        public const String itgentsr177 = "itgentsr177";
        public const String itgentsr178 = "itgentsr178";
        public const String itgentsr179 = "itgentsr179";
        public const String itgentsr180 = "itgentsr180";
        public const String itgentsr181 = "itgentsr181";
        public const String itgentsr182 = "itgentsr182";
        public const String itgentsr183 = "itgentsr183";
        public const String itgentsr184 = "itgentsr184";
        public const String itgentsr185 = "itgentsr185";
        public const String itgentsr186 = "itgentsr186";
        public const String itgentsr187 = "itgentsr187";
        public const String itgentsr188 = "itgentsr188";
        public const String itgentsr189 = "itgentsr189";
        public const String itgentsr190 = "itgentsr190";
        public const String itgentsr191 = "itgentsr191";
        public const String itgentsr192 = "itgentsr192";
        public const String itgentsr193 = "itgentsr193";
        public const String itgentsr194 = "itgentsr194";
        public const String itgentsr195 = "itgentsr195";
        public const String itgentsr196 = "itgentsr196";
        public const String itgentsr197 = "itgentsr197";
        public const String itgentsr198 = "itgentsr198";
        public const String itgentsr199 = "itgentsr199";
        public const String itgentsr200 = "itgentsr200";
        public const String itgentsr201 = "itgentsr201";
        public const String itgentsr202 = "itgentsr202";
        public const String itgentsr203 = "itgentsr203";
        public const String itgentsr204 = "itgentsr204";
        public const String itgentsr205 = "itgentsr205";
        public const String itgentsr206 = "itgentsr206";
        public const String itgentsr207 = "itgentsr207";
        public const String itgentsr208 = "itgentsr208";
        public const String itgentsr209 = "itgentsr209";
        public const String itgentsr210 = "itgentsr210";
        public const String itgentsr211 = "itgentsr211";
        public const String itgentsr212 = "itgentsr212";
        public const String itgentsr213 = "itgentsr213";
        public const String itgentsr214 = "itgentsr214";
        public const String itgentsr215 = "itgentsr215";
        public const String itgentsr216 = "itgentsr216";
        public const String itgentsr217 = "itgentsr217";
        public const String itgentsr218 = "itgentsr218";
        public const String itgentsr219 = "itgentsr219";
        public const String itgentsr220 = "itgentsr220";
        public const String itgentsr221 = "itgentsr221";
        public const String itgentsr222 = "itgentsr222";
        public const String itgentsr223 = "itgentsr223";
        public const String itgentsr224 = "itgentsr224";
        public const String itgentsr225 = "itgentsr225";
        public const String itgentsr226 = "itgentsr226";
        public const String itgentsr227 = "itgentsr227";
        public const String itgentsr228 = "itgentsr228";
        public const String itgentsr229 = "itgentsr229";
        public const String itgentsr230 = "itgentsr230";
        public const String itgentsr231 = "itgentsr231";
        public const String itgentsr232 = "itgentsr232";
        public const String itgentsr233 = "itgentsr233";
        public const String itgentsr234 = "itgentsr234";
        public const String itgentsr235 = "itgentsr235";
        public const String itgentsr236 = "itgentsr236";
        public const String itgentsr237 = "itgentsr237";
        public const String itgentsr238 = "itgentsr238";
        public const String itgentsr239 = "itgentsr239";
        public const String itgentsr240 = "itgentsr240";
        public const String itgentss001 = "itgentss001";
        public const String itgentst001 = "itgentst001";
        public const String itgentst002 = "itgentst002";
        public const String itgentst003 = "itgentst003";
        /// <summary>
        /// The tte codes run 001 to 016, then jump to 038 and end at 041. Numbers 017 to 037 are
        /// unused.
        /// </summary>
        public const String itgentte001 = "itgentte001";
        public const String itgentte002 = "itgentte002";
        public const String itgentte003 = "itgentte003";
        public const String itgentte004 = "itgentte004";
        public const String itgentte005 = "itgentte005";
        public const String itgentte006 = "itgentte006";
        public const String itgentte007 = "itgentte007";
        public const String itgentte008 = "itgentte008";
        public const String itgentte009 = "itgentte009";
        public const String itgentte010 = "itgentte010";
        public const String itgentte011 = "itgentte011";
        public const String itgentte012 = "itgentte012";
        public const String itgentte013 = "itgentte013";
        public const String itgentte014 = "itgentte014";
        public const String itgentte015 = "itgentte015";
        public const String itgentte016 = "itgentte016";
        public const String itgentte038 = "itgentte038";
        public const String itgentte039 = "itgentte039";
        public const String itgentte040 = "itgentte040";
        public const String itgentte041 = "itgentte041";
        /// <summary>
        /// The uhr group starts at 002 rather than 001 and runs without a break to 041.
        /// </summary>
        public const String itgenuhr002 = "itgenuhr002";
        public const String itgenuhr003 = "itgenuhr003";
        public const String itgenuhr004 = "itgenuhr004";
        public const String itgenuhr005 = "itgenuhr005";
        public const String itgenuhr006 = "itgenuhr006";
        public const String itgenuhr007 = "itgenuhr007";
        public const String itgenuhr008 = "itgenuhr008";
        public const String itgenuhr009 = "itgenuhr009";
        public const String itgenuhr010 = "itgenuhr010";
        public const String itgenuhr011 = "itgenuhr011";
        public const String itgenuhr012 = "itgenuhr012";
        public const String itgenuhr013 = "itgenuhr013";
        public const String itgenuhr014 = "itgenuhr014";
        public const String itgenuhr015 = "itgenuhr015";
        public const String itgenuhr016 = "itgenuhr016";
        public const String itgenuhr017 = "itgenuhr017";
        public const String itgenuhr018 = "itgenuhr018";
        public const String itgenuhr019 = "itgenuhr019";
        public const String itgenuhr020 = "itgenuhr020";
        public const String itgenuhr021 = "itgenuhr021";
        public const String itgenuhr022 = "itgenuhr022";
        public const String itgenuhr023 = "itgenuhr023";
        public const String itgenuhr024 = "itgenuhr024";
        public const String itgenuhr025 = "itgenuhr025";
        public const String itgenuhr026 = "itgenuhr026";
        public const String itgenuhr027 = "itgenuhr027";
        public const String itgenuhr028 = "itgenuhr028";
        public const String itgenuhr029 = "itgenuhr029";
        public const String itgenuhr030 = "itgenuhr030";
        public const String itgenuhr031 = "itgenuhr031";
        public const String itgenuhr032 = "itgenuhr032";
        public const String itgenuhr033 = "itgenuhr033";
        public const String itgenuhr034 = "itgenuhr034";
        public const String itgenuhr035 = "itgenuhr035";
        public const String itgenuhr036 = "itgenuhr036";
        public const String itgenuhr037 = "itgenuhr037";
        public const String itgenuhr038 = "itgenuhr038";
        public const String itgenuhr039 = "itgenuhr039";
        public const String itgenuhr040 = "itgenuhr040";
        public const String itgenuhr041 = "itgenuhr041";
        public const String itgenush001 = "itgenush001";
        public const String itgenush002 = "itgenush002";
        /// <summary>
        /// The usr codes run 001 to 041, then 043 onward, so 042 has no constant in this class.
        /// </summary>
        public const String itgenusr001 = "itgenusr001";
        public const String itgenusr002 = "itgenusr002";
        public const String itgenusr003 = "itgenusr003";
        public const String itgenusr004 = "itgenusr004";
        public const String itgenusr005 = "itgenusr005";
        public const String itgenusr006 = "itgenusr006";
        public const String itgenusr007 = "itgenusr007";
        public const String itgenusr008 = "itgenusr008";
        public const String itgenusr009 = "itgenusr009";
        public const String itgenusr010 = "itgenusr010";
        public const String itgenusr011 = "itgenusr011";
        public const String itgenusr012 = "itgenusr012";
        public const String itgenusr013 = "itgenusr013";
        public const String itgenusr014 = "itgenusr014";
        public const String itgenusr015 = "itgenusr015";
        public const String itgenusr016 = "itgenusr016";
        public const String itgenusr017 = "itgenusr017";
        public const String itgenusr018 = "itgenusr018";
        public const String itgenusr019 = "itgenusr019";
        public const String itgenusr020 = "itgenusr020";
        public const String itgenusr021 = "itgenusr021";
        public const String itgenusr022 = "itgenusr022";
        public const String itgenusr023 = "itgenusr023";
        public const String itgenusr024 = "itgenusr024";
        public const String itgenusr025 = "itgenusr025";
        public const String itgenusr026 = "itgenusr026";
        public const String itgenusr027 = "itgenusr027";
        public const String itgenusr028 = "itgenusr028";
        public const String itgenusr029 = "itgenusr029";
        public const String itgenusr030 = "itgenusr030";
        public const String itgenusr031 = "itgenusr031";
        public const String itgenusr032 = "itgenusr032";
        public const String itgenusr033 = "itgenusr033";
        public const String itgenusr034 = "itgenusr034";
        public const String itgenusr035 = "itgenusr035";
        public const String itgenusr036 = "itgenusr036";
        public const String itgenusr037 = "itgenusr037";
        public const String itgenusr038 = "itgenusr038";
        public const String itgenusr039 = "itgenusr039";
        public const String itgenusr040 = "itgenusr040";
        public const String itgenusr041 = "itgenusr041";
        public const String itgenusr043 = "itgenusr043";
        public const String itgenusr044 = "itgenusr044";
        public const String itgenusr045 = "itgenusr045";
        public const String itgenusr046 = "itgenusr046";
        public const String itgenusr047 = "itgenusr047";
        public const String itgenusr048 = "itgenusr048";
        public const String itgenusr049 = "itgenusr049";
        public const String itgenusr050 = "itgenusr050";
        public const String itgenusr051 = "itgenusr051";
        public const String itgenusr052 = "itgenusr052";
        public const String itgenusr053 = "itgenusr053";
        public const String itgenusr054 = "itgenusr054";
        public const String itgenusr055 = "itgenusr055";
        public const String itgenusr056 = "itgenusr056";
        public const String itgenusr057 = "itgenusr057";
        public const String itgenusr058 = "itgenusr058";
        public const String itgenusr059 = "itgenusr059";
        public const String itgenusr060 = "itgenusr060";
        public const String itgenusr061 = "itgenusr061";
        public const String itgenusr062 = "itgenusr062";
        public const String itgenusr063 = "itgenusr063";
        public const String itgenusr064 = "itgenusr064";
        public const String itgenusr065 = "itgenusr065";
        public const String itgenusr066 = "itgenusr066";
        public const String itgenusr067 = "itgenusr067";
        public const String itgenusr068 = "itgenusr068";
        public const String itgenusr069 = "itgenusr069";
        public const String itgenusr070 = "itgenusr070";
        public const String itgenusr071 = "itgenusr071";
        public const String itgenusr072 = "itgenusr072";
        public const String itgenusr073 = "itgenusr073";
        public const String itgenusr074 = "itgenusr074";
        public const String itgenusr075 = "itgenusr075";
        public const String itgenusr076 = "itgenusr076";
        public const String itgenusr077 = "itgenusr077";
        public const String itgenusr078 = "itgenusr078";
        public const String itgenusr079 = "itgenusr079";
        public const String itgenusr080 = "itgenusr080";
        public const String itgenusr081 = "itgenusr081";
        public const String itgenusr082 = "itgenusr082";
        public const String itgenusr083 = "itgenusr083";
        public const String itgenusr084 = "itgenusr084";
        public const String itgenusr085 = "itgenusr085";
        public const String itgenusr086 = "itgenusr086";
        public const String itgenusr087 = "itgenusr087";
        public const String itgenusr088 = "itgenusr088";
        public const String itgenusr089 = "itgenusr089";
        public const String itgenusr090 = "itgenusr090";
        public const String itgenusr091 = "itgenusr091";
        public const String itgenusr092 = "itgenusr092";
        public const String itgenusr093 = "itgenusr093";
        public const String itgenusr094 = "itgenusr094";
        public const String itgenusr095 = "itgenusr095";
        public const String itgenusr096 = "itgenusr096";
        public const String itgenusr097 = "itgenusr097";
        public const String itgenusr098 = "itgenusr098";
        public const String itgenusr099 = "itgenusr099";
        public const String itgenusr100 = "itgenusr100";
        public const String itgenusr101 = "itgenusr101";
        public const String itgenusr102 = "itgenusr102";
        public const String itgenusr103 = "itgenusr103";
        public const String itgenusr104 = "itgenusr104";
        public const String itgenusr105 = "itgenusr105";
        public const String itgenusr106 = "itgenusr106";
        public const String itgenusr107 = "itgenusr107";
        public const String itgenusr108 = "itgenusr108";
        public const String itgenusr109 = "itgenusr109";
        public const String itgenusr110 = "itgenusr110";
        public const String itgenusr111 = "itgenusr111";
        public const String itgenusr112 = "itgenusr112";
        public const String itgenusr113 = "itgenusr113";
        public const String itgenusr114 = "itgenusr114";
        public const String itgenusr115 = "itgenusr115";
        public const String itgenusr116 = "itgenusr116";
        public const String itgenusr117 = "itgenusr117";
        public const String itgenusr118 = "itgenusr118";
        public const String itgenusr119 = "itgenusr119";
        public const String itgenusr120 = "itgenusr120";
        public const String itgenusr121 = "itgenusr121";
        /// <summary>
        /// usr 200 to 207 are declared here, between 121 and 122. Numeric order is not kept within
        /// this group. Reordering or appending constants changes nothing about their values or how
        /// code refers to them.
        /// </summary>
        public const String itgenusr200 = "itgenusr200";
        public const String itgenusr201 = "itgenusr201";
        public const String itgenusr202 = "itgenusr202";
        public const String itgenusr203 = "itgenusr203";
        public const String itgenusr204 = "itgenusr204";
        public const String itgenusr205 = "itgenusr205";
        public const String itgenusr206 = "itgenusr206";
        public const String itgenusr207 = "itgenusr207";
        /// <summary>
        /// The usr run 122 to 128 continues the numbering from 121, even though it comes after the
        /// 200 block in the file.
        /// </summary>
        public const String itgenusr122 = "itgenusr122";
        public const String itgenusr123 = "itgenusr123";
        public const String itgenusr124 = "itgenusr124";
        public const String itgenusr125 = "itgenusr125";
        public const String itgenusr126 = "itgenusr126";
        public const String itgenusr127 = "itgenusr127";
        public const String itgenusr128 = "itgenusr128";
        /// <summary>
        /// viw001 is the only code in its group and the last constant in the class.
        /// </summary>
        public const String itgenviw001 = "itgenviw001";
    }
}
