using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Known constants for FenladexModuleLanguagesV.mds_language.
    /// </summary>
    public static class FenladexModuleLanguagesVKnown
    {
        /// <summary>
        /// Constant/default value for ANT
        /// </summary>
public const string Ant = "ANT";
        /// <summary>
        /// Constant/default value for ASP
        /// </summary>
public const string Asp = "ASP";
        /// <summary>
        /// Constant/default value for ASP.NET
        /// </summary>
public const string AspNet = "ASP.NET";
        /// <summary>
        /// Constant/default value for BATCH
        /// </summary>
public const string Batch = "BATCH";
        /// <summary>
        /// Constant/default value for CCS
        /// </summary>
public const string Ccs = "CCS";
        /// <summary>
        /// Constant/default value for COMMAND
        /// </summary>
public const string Command = "COMMAND";
        /// <summary>
        /// Constant/default value for CTL
        /// </summary>
public const string Ctl = "CTL";
        /// <summary>
        /// Constant/default value for ECA
        /// </summary>
public const string Eca = "ECA";
        /// <summary>
        /// Constant/default value for ECADOC
        /// </summary>
public const string Ecadoc = "ECADOC";
        /// <summary>
        /// Constant/default value for ECAXLS
        /// </summary>
public const string Ecaxls = "ECAXLS";
        /// <summary>
        /// Constant/default value for EXE
        /// </summary>
public const string Exe = "EXE";
        /// <summary>
        /// Constant/default value for HMX
        /// </summary>
public const string Hmx = "HMX";
        /// <summary>
        /// Constant/default value for ICXLS
        /// </summary>
public const string Icxls = "ICXLS";
        /// <summary>
        /// Constant/default value for IMDOC
        /// </summary>
public const string Imdoc = "IMDOC";
        /// <summary>
        /// Constant/default value for IPWEB
        /// </summary>
public const string Ipweb = "IPWEB";
        /// <summary>
        /// Constant/default value for ISP
        /// </summary>
public const string Isp = "ISP";
        /// <summary>
        /// Constant/default value for ITGENBL
        /// </summary>
public const string Itgenbl = "ITGENBL";
        /// <summary>
        /// Constant/default value for JRXML
        /// </summary>
public const string Jrxml = "JRXML";
        /// <summary>
        /// Constant/default value for JS
        /// </summary>
public const string Js = "JS";
        /// <summary>
        /// Constant/default value for KSH
        /// </summary>
public const string Ksh = "KSH";
        /// <summary>
        /// Constant/default value for MENU
        /// </summary>
public const string Menu = "MENU";
        /// <summary>
        /// Constant/default value for OFNC
        /// </summary>
public const string Ofnc = "OFNC";
        /// <summary>
        /// Constant/default value for OLA
        /// </summary>
public const string Ola = "OLA";
        /// <summary>
        /// Constant/default value for OPKG
        /// </summary>
public const string Opkg = "OPKG";
        /// <summary>
        /// Constant/default value for OPRC
        /// </summary>
public const string Oprc = "OPRC";
        /// <summary>
        /// Constant/default value for OTHER
        /// </summary>
public const string Other = "OTHER";
        /// <summary>
        /// Constant/default value for PL
        /// </summary>
public const string Pl = "PL";
        /// <summary>
        /// Constant/default value for SQL
        /// </summary>
public const string Sql = "SQL";
        /// <summary>
        /// Constant/default value for SUB
        /// </summary>
public const string Sub = "SUB";
        /// <summary>
        /// Constant/default value for URL
        /// </summary>
public const string Url = "URL";
        /// <summary>
        /// Constant/default value for XSL
        /// </summary>
public const string Xsl = "XSL";
    }
}
