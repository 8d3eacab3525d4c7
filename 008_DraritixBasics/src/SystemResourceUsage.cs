/*
 * Maps a nested JSON document whose top-level key is "sysstat" onto plain mutable classes, so the
 * same class tree can be read or written by either Newtonsoft.Json or System.Text.Json. Reading
 * starts at Root, whose Sysstat holds a list of Host entries. Each Host carries machine details
 * plus a list of Statistic samples, and each Statistic groups one sample's readings into
 * per-category objects such as CpuLoad lists, Memory, Io, Network and Psi. Every property carries
 * both a JsonProperty and a JsonPropertyName attribute with the same key, which is how one tree
 * serves both serializers. No type holds logic or shared state: each property only stores and
 * returns its value.
 */
namespace Draritix.Basics;

using System.Collections.Generic;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

/// <summary>
/// Serves only as a container for the nested types and has no members of its own, so callers name
/// them as SystemResourceUsage.Root, SystemResourceUsage.Host and so on. Deserialize into
/// SystemResourceUsage.Root and not into this outer class. With default settings both serializers
/// ignore keys that have no matching property, so the outer class would come back as an empty
/// instance with nothing read.
/// </summary>
public class SystemResourceUsage
{
    /// <summary>
    /// One entry of a Statistic's "cpu-load" list; Cpu is the only field that tells entries of one
    /// sample apart. Every load field is a double, so fractional values such as 12.34 are kept as
    /// given. A key missing from the input leaves its property at 0, which cannot be told apart
    /// from a real zero.
    /// </summary>
    public class CpuLoad
    {
        /// <summary>
        /// Kept as a string. Newtonsoft turns a JSON number in this slot into its text, for example
        /// 3 into "3". System.Text.Json with default options throws a JsonException when it meets a
        /// number where a string is expected. A document that works with one serializer can
        /// therefore fail with the other unless this value is quoted.
        /// </summary>
        private string _cpu;
        /// <summary>
        /// The two attributes must always carry identical keys. Newtonsoft reads JsonProperty and
        /// not JsonPropertyName, and System.Text.Json does the reverse. Changing only one of them
        /// makes the two serializers map different keys to this property, and the same holds for
        /// every property below.
        /// </summary>
        [JsonProperty("cpu")]
        [JsonPropertyName("cpu")]
        public string Cpu
        {
            get { return _cpu; }
            set { _cpu = value; }
        }

        /// <summary>
        /// Like the other doubles here, this accepts any JSON number, so an integer such as 5
        /// becomes 5.0. A JSON null in this slot throws in both serializers, because double is not
        /// nullable.
        /// </summary>
        private double _usr;
        [JsonProperty("usr")]
        [JsonPropertyName("usr")]
        public double Usr
        {
            get { return _usr; }
            set { _usr = value; }
        }

        private double _nice;
        [JsonProperty("nice")]
        [JsonPropertyName("nice")]
        public double Nice
        {
            get { return _nice; }
            set { _nice = value; }
        }

        private double _sys;
        [JsonProperty("sys")]
        [JsonPropertyName("sys")]
        public double Sys
        {
            get { return _sys; }
            set { _sys = value; }
        }

        private double _iowait;
        [JsonProperty("iowait")]
        [JsonPropertyName("iowait")]
        public double Iowait
        {
            get { return _iowait; }
            set { _iowait = value; }
        }

        private double _steal;
        [JsonProperty("steal")]
        [JsonPropertyName("steal")]
        public double Steal
        {
            get { return _steal; }
            set { _steal = value; }
        }

        private double _irq;
        [JsonProperty("irq")]
        [JsonPropertyName("irq")]
        public double Irq
        {
            get { return _irq; }
            set { _irq = value; }
        }

        private double _soft;
        [JsonProperty("soft")]
        [JsonPropertyName("soft")]
        public double Soft
        {
            get { return _soft; }
            set { _soft = value; }
        }

        private double _guest;
        [JsonProperty("guest")]
        [JsonPropertyName("guest")]
        public double Guest
        {
            get { return _guest; }
            set { _guest = value; }
        }

        private double _gnice;
        [JsonProperty("gnice")]
        [JsonPropertyName("gnice")]
        public double Gnice
        {
            get { return _gnice; }
            set { _gnice = value; }
        }

        /// <summary>
        /// Nothing in this class checks that the fields of one entry add up to any total; each one
        /// is stored exactly as read.
        /// </summary>
        private double _idle;
        [JsonProperty("idle")]
        [JsonPropertyName("idle")]
        public double Idle
        {
            get { return _idle; }
            set { _idle = value; }
        }
    }

    /// <summary>
    /// One entry of a Statistic's "disk" list. Several keys are mapped twice under two spellings as
    /// separate properties: rd_sec and wr_sec beside rkB and wkB, dc_sec beside dkB, avgrq-sz
    /// beside areq-sz, and avgqu-sz beside aqu-sz. An input fills whichever spelling it uses and
    /// leaves the other at 0. Code reading these values has to check both members of each pair
    /// rather than assume one of them is set.
    /// </summary>
    public class Disk
    {
        /// <summary>
        /// The only text field of Disk, and the only one that tells list entries apart. A missing
        /// key leaves it null, so check for null before using it as a dictionary key. Nothing here
        /// rejects two entries with the same device; both are kept.
        /// </summary>
        private string _diskDevice;
        [JsonProperty("disk-device")]
        [JsonPropertyName("disk-device")]
        public string DiskDevice
        {
            get { return _diskDevice; }
            set { _diskDevice = value; }
        }

        private double _tps;
        [JsonProperty("tps")]
        [JsonPropertyName("tps")]
        public double Tps
        {
            get { return _tps; }
            set { _tps = value; }
        }

        /// <summary>
        /// Paired with RkB. An input that carries rkB instead leaves this at 0, and no code here
        /// converts one value into the other.
        /// </summary>
        private double _rdSec;
        [JsonProperty("rd_sec")]
        [JsonPropertyName("rd_sec")]
        public double RdSec
        {
            get { return _rdSec; }
            set { _rdSec = value; }
        }

        private double _wrSec;
        [JsonProperty("wr_sec")]
        [JsonPropertyName("wr_sec")]
        public double WrSec
        {
            get { return _wrSec; }
            set { _wrSec = value; }
        }

        /// <summary>
        /// Paired with DkB in the same way: only the spelling present in the input is filled.
        /// </summary>
        private double _dcSec;
        [JsonProperty("dc_sec")]
        [JsonPropertyName("dc_sec")]
        public double DcSec
        {
            get { return _dcSec; }
            set { _dcSec = value; }
        }

        private double _rkB;
        [JsonProperty("rkB")]
        [JsonPropertyName("rkB")]
        public double RkB
        {
            get { return _rkB; }
            set { _rkB = value; }
        }

        private double _wkB;
        [JsonProperty("wkB")]
        [JsonPropertyName("wkB")]
        public double WkB
        {
            get { return _wkB; }
            set { _wkB = value; }
        }

        private double _dkB;
        [JsonProperty("dkB")]
        [JsonPropertyName("dkB")]
        public double DkB
        {
            get { return _dkB; }
            set { _dkB = value; }
        }

        /// <summary>
        /// Paired with AreqSz. Whichever key is absent leaves its property at 0, so 0 here may
        /// simply mean the other key was used.
        /// </summary>
        private double _avgrqSz;
        [JsonProperty("avgrq-sz")]
        [JsonPropertyName("avgrq-sz")]
        public double AvgrqSz
        {
            get { return _avgrqSz; }
            set { _avgrqSz = value; }
        }

        private double _areqSz;
        [JsonProperty("areq-sz")]
        [JsonPropertyName("areq-sz")]
        public double AreqSz
        {
            get { return _areqSz; }
            set { _areqSz = value; }
        }

        /// <summary>
        /// Paired with AquSz, with the same rule: the spelling missing from the input stays 0.
        /// </summary>
        private double _avgquSz;
        [JsonProperty("avgqu-sz")]
        [JsonPropertyName("avgqu-sz")]
        public double AvgquSz
        {
            get { return _avgquSz; }
            set { _avgquSz = value; }
        }

        private double _aquSz;
        [JsonProperty("aqu-sz")]
        [JsonPropertyName("aqu-sz")]
        public double AquSz
        {
            get { return _aquSz; }
            set { _aquSz = value; }
        }

        private double _await;
        [JsonProperty("await")]
        [JsonPropertyName("await")]
        public double Await
        {
            get { return _await; }
            set { _await = value; }
        }

        /// <summary>
        /// Stored as read, with no clamping to any range. The hyphenated key is not a valid C#
        /// identifier, which is why the attributes, and not the property name, supply it.
        /// </summary>
        private double _utilPercent;
        [JsonProperty("util-percent")]
        [JsonPropertyName("util-percent")]
        public double UtilPercent
        {
            get { return _utilPercent; }
            set { _utilPercent = value; }
        }
    }

    /// <summary>
    /// One element of Sysstat.Hosts: fixed details of a machine plus the samples taken on it.
    /// FileDate, FileUtcTime and Timezone are kept as strings and never parsed here. A caller that
    /// needs DateTime values must parse them itself and will only see format errors at that point.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Nothing enforces unique Nodename values, so two hosts with the same name stay separate
        /// list entries, and a missing key leaves this null.
        /// </summary>
        private string _nodename;
        [JsonProperty("nodename")]
        [JsonPropertyName("nodename")]
        public string Nodename
        {
            get { return _nodename; }
            set { _nodename = value; }
        }

        private string _sysname;
        [JsonProperty("sysname")]
        [JsonPropertyName("sysname")]
        public string Sysname
        {
            get { return _sysname; }
            set { _sysname = value; }
        }

        private string _release;
        [JsonProperty("release")]
        [JsonPropertyName("release")]
        public string Release
        {
            get { return _release; }
            set { _release = value; }
        }

        private string _machine;
        [JsonProperty("machine")]
        [JsonPropertyName("machine")]
        public string Machine
        {
            get { return _machine; }
            set { _machine = value; }
        }

        /// <summary>
        /// An int, so JSON 4 reads fine. A fractional value such as 4.5, or one beyond
        /// 2,147,483,647, makes deserialization of the whole document throw in both serializers.
        /// </summary>
        private int _numberOfCpus;
        [JsonProperty("number-of-cpus")]
        [JsonPropertyName("number-of-cpus")]
        public int NumberOfCpus
        {
            get { return _numberOfCpus; }
            set { _numberOfCpus = value; }
        }

        private string _fileDate;
        [JsonProperty("file-date")]
        [JsonPropertyName("file-date")]
        public string FileDate
        {
            get { return _fileDate; }
            set { _fileDate = value; }
        }

        private string _fileUtcTime;
        [JsonProperty("file-utc-time")]
        [JsonPropertyName("file-utc-time")]
        public string FileUtcTime
        {
            get { return _fileUtcTime; }
            set { _fileUtcTime = value; }
        }

        private string _timezone;
        [JsonProperty("timezone")]
        [JsonPropertyName("timezone")]
        public string Timezone
        {
            get { return _timezone; }
            set { _timezone = value; }
        }

        /// <summary>
        /// Null, not empty, when the "statistics" key is absent, because neither serializer creates
        /// a list the input never mentions. Loops over a host's samples should check for null
        /// first. Entry order follows the JSON array order, and nothing re-sorts the entries by
        /// Timestamp.
        /// </summary>
        private List<Statistic> _statistics;
        [JsonProperty("statistics")]
        [JsonPropertyName("statistics")]
        public List<Statistic> Statistics
        {
            get { return _statistics; }
            set { _statistics = value; }
        }
    }

    /// <summary>
    /// The four counts are ints and HugusedPercent is a double, so a fraction fails only in the int
    /// fields. The percentage is stored as read; nothing here recomputes it from Hugused and
    /// Hugfree, so the three values agree only as far as the input does.
    /// </summary>
    public class Hugepages
    {
        private int _hugfree;
        [JsonProperty("hugfree")]
        [JsonPropertyName("hugfree")]
        public int Hugfree
        {
            get { return _hugfree; }
            set { _hugfree = value; }
        }

        private int _hugused;
        [JsonProperty("hugused")]
        [JsonPropertyName("hugused")]
        public int Hugused
        {
            get { return _hugused; }
            set { _hugused = value; }
        }

        private double _hugusedPercent;
        [JsonProperty("hugused-percent")]
        [JsonPropertyName("hugused-percent")]
        public double HugusedPercent
        {
            get { return _hugusedPercent; }
            set { _hugusedPercent = value; }
        }

        private int _hugrsvd;
        [JsonProperty("hugrsvd")]
        [JsonPropertyName("hugrsvd")]
        public int Hugrsvd
        {
            get { return _hugrsvd; }
            set { _hugrsvd = value; }
        }

        private int _hugsurp;
        [JsonProperty("hugsurp")]
        [JsonPropertyName("hugsurp")]
        public int Hugsurp
        {
            get { return _hugsurp; }
            set { _hugsurp = value; }
        }
    }

    /// <summary>
    /// Holds the sample-wide Tps plus three nested objects. Each nested object is null when its key
    /// is absent, so an expression such as Io.IoReads.Rtps throws NullReferenceException on such
    /// input unless the caller checks first or uses ?. instead.
    /// </summary>
    public class Io
    {
        private double _tps;
        [JsonProperty("tps")]
        [JsonPropertyName("tps")]
        public double Tps
        {
            get { return _tps; }
            set { _tps = value; }
        }

        /// <summary>
        /// The property and its type share the name IoReads. This compiles because a name in a type
        /// position is looked up only among types, so it resolves to the nested class; IoWrites,
        /// IoDiscard and the Statistic and Network members rely on the same rule.
        /// </summary>
        private IoReads _ioReads;
        [JsonProperty("io-reads")]
        [JsonPropertyName("io-reads")]
        public IoReads IoReads
        {
            get { return _ioReads; }
            set { _ioReads = value; }
        }

        private IoWrites _ioWrites;
        [JsonProperty("io-writes")]
        [JsonPropertyName("io-writes")]
        public IoWrites IoWrites
        {
            get { return _ioWrites; }
            set { _ioWrites = value; }
        }

        private IoDiscard _ioDiscard;
        [JsonProperty("io-discard")]
        [JsonPropertyName("io-discard")]
        public IoDiscard IoDiscard
        {
            get { return _ioDiscard; }
            set { _ioDiscard = value; }
        }
    }

    /// <summary>
    /// Filled from the "io-discard" object inside "io". Both fields are doubles, and each stays 0
    /// when its key is missing.
    /// </summary>
    public class IoDiscard
    {
        private double _dtps;
        [JsonProperty("dtps")]
        [JsonPropertyName("dtps")]
        public double Dtps
        {
            get { return _dtps; }
            set { _dtps = value; }
        }

        private double _bdscd;
        [JsonProperty("bdscd")]
        [JsonPropertyName("bdscd")]
        public double Bdscd
        {
            get { return _bdscd; }
            set { _bdscd = value; }
        }
    }

    /// <summary>
    /// Filled from the "io-reads" object inside "io". Rtps and Bread are stored as read, with no
    /// link to the outer Tps.
    /// </summary>
    public class IoReads
    {
        private double _rtps;
        [JsonProperty("rtps")]
        [JsonPropertyName("rtps")]
        public double Rtps
        {
            get { return _rtps; }
            set { _rtps = value; }
        }

        private double _bread;
        [JsonProperty("bread")]
        [JsonPropertyName("bread")]
        public double Bread
        {
            get { return _bread; }
            set { _bread = value; }
        }
    }

    /// <summary>
    /// Filled from the "io-writes" object, mirroring IoReads with Wtps and Bwrtn.
    /// </summary>
    public class IoWrites
    {
        private double _wtps;
        [JsonProperty("wtps")]
        [JsonPropertyName("wtps")]
        public double Wtps
        {
            get { return _wtps; }
            set { _wtps = value; }
        }

        private double _bwrtn;
        [JsonProperty("bwrtn")]
        [JsonPropertyName("bwrtn")]
        public double Bwrtn
        {
            get { return _bwrtn; }
            set { _bwrtn = value; }
        }
    }

    /// <summary>
    /// All four fields are ints, so each must be a whole number within Int32 range or
    /// deserialization throws. Absent keys leave 0.
    /// </summary>
    public class Kernel
    {
        private int _dentunusd;
        [JsonProperty("dentunusd")]
        [JsonPropertyName("dentunusd")]
        public int Dentunusd
        {
            get { return _dentunusd; }
            set { _dentunusd = value; }
        }

        private int _fileNr;
        [JsonProperty("file-nr")]
        [JsonPropertyName("file-nr")]
        public int FileNr
        {
            get { return _fileNr; }
            set { _fileNr = value; }
        }

        private int _inodeNr;
        [JsonProperty("inode-nr")]
        [JsonPropertyName("inode-nr")]
        public int InodeNr
        {
            get { return _inodeNr; }
            set { _inodeNr = value; }
        }

        private int _ptyNr;
        [JsonProperty("pty-nr")]
        [JsonPropertyName("pty-nr")]
        public int PtyNr
        {
            get { return _ptyNr; }
            set { _ptyNr = value; }
        }
    }

    /// <summary>
    /// Mixes int counts with double percentages. MemusedPercent, CommitPercent, SwpusedPercent and
    /// SwpcadPercent sit beside the counts they are named after, but nothing here derives them from
    /// those counts; each holds whatever the input says. Because the counts are Int32, any count
    /// above 2,147,483,647 makes the whole document fail to deserialize, not just this object.
    /// </summary>
    public class Memory
    {
        private int _memfree;
        [JsonProperty("memfree")]
        [JsonPropertyName("memfree")]
        public int Memfree
        {
            get { return _memfree; }
            set { _memfree = value; }
        }

        /// <summary>
        /// Avail is mapped independently of Memfree and Memused; this class never adds or subtracts
        /// them.
        /// </summary>
        private int _avail;
        [JsonProperty("avail")]
        [JsonPropertyName("avail")]
        public int Avail
        {
            get { return _avail; }
            set { _avail = value; }
        }

        private int _memused;
        [JsonProperty("memused")]
        [JsonPropertyName("memused")]
        public int Memused
        {
            get { return _memused; }
            set { _memused = value; }
        }

        private double _memusedPercent;
        [JsonProperty("memused-percent")]
        [JsonPropertyName("memused-percent")]
        public double MemusedPercent
        {
            get { return _memusedPercent; }
            set { _memusedPercent = value; }
        }

        private int _buffers;
        [JsonProperty("buffers")]
        [JsonPropertyName("buffers")]
        public int Buffers
        {
            get { return _buffers; }
            set { _buffers = value; }
        }

        private int _cached;
        [JsonProperty("cached")]
        [JsonPropertyName("cached")]
        public int Cached
        {
            get { return _cached; }
            set { _cached = value; }
        }

        private int _commit;
        [JsonProperty("commit")]
        [JsonPropertyName("commit")]
        public int Commit
        {
            get { return _commit; }
            set { _commit = value; }
        }

        private double _commitPercent;
        [JsonProperty("commit-percent")]
        [JsonPropertyName("commit-percent")]
        public double CommitPercent
        {
            get { return _commitPercent; }
            set { _commitPercent = value; }
        }

        private int _active;
        [JsonProperty("active")]
        [JsonPropertyName("active")]
        public int Active
        {
            get { return _active; }
            set { _active = value; }
        }

        private int _inactive;
        [JsonProperty("inactive")]
        [JsonPropertyName("inactive")]
        public int Inactive
        {
            get { return _inactive; }
            set { _inactive = value; }
        }

        private int _dirty;
        [JsonProperty("dirty")]
        [JsonPropertyName("dirty")]
        public int Dirty
        {
            get { return _dirty; }
            set { _dirty = value; }
        }

        private int _anonpg;
        [JsonProperty("anonpg")]
        [JsonPropertyName("anonpg")]
        public int Anonpg
        {
            get { return _anonpg; }
            set { _anonpg = value; }
        }

        private int _slab;
        [JsonProperty("slab")]
        [JsonPropertyName("slab")]
        public int Slab
        {
            get { return _slab; }
            set { _slab = value; }
        }

        private int _kstack;
        [JsonProperty("kstack")]
        [JsonPropertyName("kstack")]
        public int Kstack
        {
            get { return _kstack; }
            set { _kstack = value; }
        }

        private int _pgtbl;
        [JsonProperty("pgtbl")]
        [JsonPropertyName("pgtbl")]
        public int Pgtbl
        {
            get { return _pgtbl; }
            set { _pgtbl = value; }
        }

        /// <summary>
        /// Vmused is an int like the other counts, so it has the same Int32 range limit.
        /// </summary>
        private int _vmused;
        [JsonProperty("vmused")]
        [JsonPropertyName("vmused")]
        public int Vmused
        {
            get { return _vmused; }
            set { _vmused = value; }
        }

        /// <summary>
        /// Swpfree and Swpused are separate counts; SwpusedPercent is not checked against them.
        /// </summary>
        private int _swpfree;
        [JsonProperty("swpfree")]
        [JsonPropertyName("swpfree")]
        public int Swpfree
        {
            get { return _swpfree; }
            set { _swpfree = value; }
        }

        private int _swpused;
        [JsonProperty("swpused")]
        [JsonPropertyName("swpused")]
        public int Swpused
        {
            get { return _swpused; }
            set { _swpused = value; }
        }

        private double _swpusedPercent;
        [JsonProperty("swpused-percent")]
        [JsonPropertyName("swpused-percent")]
        public double SwpusedPercent
        {
            get { return _swpusedPercent; }
            set { _swpusedPercent = value; }
        }

        private int _swpcad;
        [JsonProperty("swpcad")]
        [JsonPropertyName("swpcad")]
        public int Swpcad
        {
            get { return _swpcad; }
            set { _swpcad = value; }
        }

        private double _swpcadPercent;
        [JsonProperty("swpcad-percent")]
        [JsonPropertyName("swpcad-percent")]
        public double SwpcadPercent
        {
            get { return _swpcadPercent; }
            set { _swpcadPercent = value; }
        }
    }

    /// <summary>
    /// One entry of Network's "net-dev" list, identified by Iface. All rate fields are doubles, and
    /// IfutilPercent is stored as read with no range check. Duplicate Iface values are kept as
    /// separate entries.
    /// </summary>
    public class NetDev
    {
        /// <summary>
        /// Null when the key is absent. Matching an entry here with one in NetEdev means comparing
        /// these strings, and ordinary string equality is case-sensitive.
        /// </summary>
        private string _iface;
        [JsonProperty("iface")]
        [JsonPropertyName("iface")]
        public string Iface
        {
            get { return _iface; }
            set { _iface = value; }
        }

        private double _rxpck;
        [JsonProperty("rxpck")]
        [JsonPropertyName("rxpck")]
        public double Rxpck
        {
            get { return _rxpck; }
            set { _rxpck = value; }
        }

        private double _txpck;
        [JsonProperty("txpck")]
        [JsonPropertyName("txpck")]
        public double Txpck
        {
            get { return _txpck; }
            set { _txpck = value; }
        }

        private double _rxkB;
        [JsonProperty("rxkB")]
        [JsonPropertyName("rxkB")]
        public double RxkB
        {
            get { return _rxkB; }
            set { _rxkB = value; }
        }

        private double _txkB;
        [JsonProperty("txkB")]
        [JsonPropertyName("txkB")]
        public double TxkB
        {
            get { return _txkB; }
            set { _txkB = value; }
        }

        private double _rxcmp;
        [JsonProperty("rxcmp")]
        [JsonPropertyName("rxcmp")]
        public double Rxcmp
        {
            get { return _rxcmp; }
            set { _rxcmp = value; }
        }

        private double _txcmp;
        [JsonProperty("txcmp")]
        [JsonPropertyName("txcmp")]
        public double Txcmp
        {
            get { return _txcmp; }
            set { _txcmp = value; }
        }

        private double _rxmcst;
        [JsonProperty("rxmcst")]
        [JsonPropertyName("rxmcst")]
        public double Rxmcst
        {
            get { return _rxmcst; }
            set { _rxmcst = value; }
        }

        private double _ifutilPercent;
        [JsonProperty("ifutil-percent")]
        [JsonPropertyName("ifutil-percent")]
        public double IfutilPercent
        {
            get { return _ifutilPercent; }
            set { _ifutilPercent = value; }
        }
    }

    /// <summary>
    /// One entry of the "net-edev" list. It uses the same "iface" key as NetDev, but nothing ties
    /// the two lists together: they are read independently and may differ in length or order. Every
    /// counter here is a double.
    /// </summary>
    public class NetEdev
    {
        private string _iface;
        [JsonProperty("iface")]
        [JsonPropertyName("iface")]
        public string Iface
        {
            get { return _iface; }
            set { _iface = value; }
        }

        private double _rxerr;
        [JsonProperty("rxerr")]
        [JsonPropertyName("rxerr")]
        public double Rxerr
        {
            get { return _rxerr; }
            set { _rxerr = value; }
        }

        private double _txerr;
        [JsonProperty("txerr")]
        [JsonPropertyName("txerr")]
        public double Txerr
        {
            get { return _txerr; }
            set { _txerr = value; }
        }

        private double _coll;
        [JsonProperty("coll")]
        [JsonPropertyName("coll")]
        public double Coll
        {
            get { return _coll; }
            set { _coll = value; }
        }

        private double _rxdrop;
        [JsonProperty("rxdrop")]
        [JsonPropertyName("rxdrop")]
        public double Rxdrop
        {
            get { return _rxdrop; }
            set { _rxdrop = value; }
        }

        private double _txdrop;
        [JsonProperty("txdrop")]
        [JsonPropertyName("txdrop")]
        public double Txdrop
        {
            get { return _txdrop; }
            set { _txdrop = value; }
        }

        private double _txcarr;
        [JsonProperty("txcarr")]
        [JsonPropertyName("txcarr")]
        public double Txcarr
        {
            get { return _txcarr; }
            set { _txcarr = value; }
        }

        private double _rxfram;
        [JsonProperty("rxfram")]
        [JsonPropertyName("rxfram")]
        public double Rxfram
        {
            get { return _rxfram; }
            set { _rxfram = value; }
        }

        private double _rxfifo;
        [JsonProperty("rxfifo")]
        [JsonPropertyName("rxfifo")]
        public double Rxfifo
        {
            get { return _rxfifo; }
            set { _rxfifo = value; }
        }

        private double _txfifo;
        [JsonProperty("txfifo")]
        [JsonPropertyName("txfifo")]
        public double Txfifo
        {
            get { return _txfifo; }
            set { _txfifo = value; }
        }
    }

    /// <summary>
    /// A single object, not a list, so a sample holds at most one set of these values. All six
    /// fields are doubles and stay 0 when their keys are missing.
    /// </summary>
    public class NetNfs
    {
        private double _call;
        [JsonProperty("call")]
        [JsonPropertyName("call")]
        public double Call
        {
            get { return _call; }
            set { _call = value; }
        }

        private double _retrans;
        [JsonProperty("retrans")]
        [JsonPropertyName("retrans")]
        public double Retrans
        {
            get { return _retrans; }
            set { _retrans = value; }
        }

        private double _read;
        [JsonProperty("read")]
        [JsonPropertyName("read")]
        public double Read
        {
            get { return _read; }
            set { _read = value; }
        }

        private double _write;
        [JsonProperty("write")]
        [JsonPropertyName("write")]
        public double Write
        {
            get { return _write; }
            set { _write = value; }
        }

        private double _access;
        [JsonProperty("access")]
        [JsonPropertyName("access")]
        public double Access
        {
            get { return _access; }
            set { _access = value; }
        }

        private double _getatt;
        [JsonProperty("getatt")]
        [JsonPropertyName("getatt")]
        public double Getatt
        {
            get { return _getatt; }
            set { _getatt = value; }
        }
    }

    /// <summary>
    /// Also a single object per sample. Its fields are doubles stored as read; Hit and Miss, for
    /// example, are not checked against Scall or any other field.
    /// </summary>
    public class NetNfsd
    {
        private double _scall;
        [JsonProperty("scall")]
        [JsonPropertyName("scall")]
        public double Scall
        {
            get { return _scall; }
            set { _scall = value; }
        }

        private double _badcall;
        [JsonProperty("badcall")]
        [JsonPropertyName("badcall")]
        public double Badcall
        {
            get { return _badcall; }
            set { _badcall = value; }
        }

        private double _packet;
        [JsonProperty("packet")]
        [JsonPropertyName("packet")]
        public double Packet
        {
            get { return _packet; }
            set { _packet = value; }
        }

        private double _udp;
        [JsonProperty("udp")]
        [JsonPropertyName("udp")]
        public double Udp
        {
            get { return _udp; }
            set { _udp = value; }
        }

        private double _tcp;
        [JsonProperty("tcp")]
        [JsonPropertyName("tcp")]
        public double Tcp
        {
            get { return _tcp; }
            set { _tcp = value; }
        }

        private double _hit;
        [JsonProperty("hit")]
        [JsonPropertyName("hit")]
        public double Hit
        {
            get { return _hit; }
            set { _hit = value; }
        }

        private double _miss;
        [JsonProperty("miss")]
        [JsonPropertyName("miss")]
        public double Miss
        {
            get { return _miss; }
            set { _miss = value; }
        }

        private double _sread;
        [JsonProperty("sread")]
        [JsonPropertyName("sread")]
        public double Sread
        {
            get { return _sread; }
            set { _sread = value; }
        }

        private double _swrite;
        [JsonProperty("swrite")]
        [JsonPropertyName("swrite")]
        public double Swrite
        {
            get { return _swrite; }
            set { _swrite = value; }
        }

        private double _saccess;
        [JsonProperty("saccess")]
        [JsonPropertyName("saccess")]
        public double Saccess
        {
            get { return _saccess; }
            set { _saccess = value; }
        }

        private double _sgetatt;
        [JsonProperty("sgetatt")]
        [JsonPropertyName("sgetatt")]
        public double Sgetatt
        {
            get { return _sgetatt; }
            set { _sgetatt = value; }
        }
    }

    /// <summary>
    /// Every field here is an int, unlike the double-valued network classes. A fractional or
    /// out-of-range number in any of these keys therefore throws during deserialization.
    /// </summary>
    public class NetSock
    {
        private int _totsck;
        [JsonProperty("totsck")]
        [JsonPropertyName("totsck")]
        public int Totsck
        {
            get { return _totsck; }
            set { _totsck = value; }
        }

        private int _tcpsck;
        [JsonProperty("tcpsck")]
        [JsonPropertyName("tcpsck")]
        public int Tcpsck
        {
            get { return _tcpsck; }
            set { _tcpsck = value; }
        }

        private int _udpsck;
        [JsonProperty("udpsck")]
        [JsonPropertyName("udpsck")]
        public int Udpsck
        {
            get { return _udpsck; }
            set { _udpsck = value; }
        }

        private int _rawsck;
        [JsonProperty("rawsck")]
        [JsonPropertyName("rawsck")]
        public int Rawsck
        {
            get { return _rawsck; }
            set { _rawsck = value; }
        }

        private int _ipFrag;
        [JsonProperty("ip-frag")]
        [JsonPropertyName("ip-frag")]
        public int IpFrag
        {
            get { return _ipFrag; }
            set { _ipFrag = value; }
        }

        private int _tcpTw;
        [JsonProperty("tcp-tw")]
        [JsonPropertyName("tcp-tw")]
        public int TcpTw
        {
            get { return _tcpTw; }
            set { _tcpTw = value; }
        }
    }

    /// <summary>
    /// Groups the network readings of one sample. NetDev, NetEdev and Softnet are lists, while
    /// NetNfs, NetNfsd and NetSock are single objects. Each of the six is null when its key is
    /// missing, so code must check every one of them separately.
    /// </summary>
    public class Network
    {
        /// <summary>
        /// Typed List&lt;NetDev&gt;. Inside this class the bare name NetDev in the type argument
        /// still means the nested class, not this property.
        /// </summary>
        private List<NetDev> _netDev;
        [JsonProperty("net-dev")]
        [JsonPropertyName("net-dev")]
        public List<NetDev> NetDev
        {
            get { return _netDev; }
            set { _netDev = value; }
        }

        /// <summary>
        /// Null when "net-edev" is absent, even if "net-dev" is present.
        /// </summary>
        private List<NetEdev> _netEdev;
        [JsonProperty("net-edev")]
        [JsonPropertyName("net-edev")]
        public List<NetEdev> NetEdev
        {
            get { return _netEdev; }
            set { _netEdev = value; }
        }

        private NetNfs _netNfs;
        [JsonProperty("net-nfs")]
        [JsonPropertyName("net-nfs")]
        public NetNfs NetNfs
        {
            get { return _netNfs; }
            set { _netNfs = value; }
        }

        private NetNfsd _netNfsd;
        [JsonProperty("net-nfsd")]
        [JsonPropertyName("net-nfsd")]
        public NetNfsd NetNfsd
        {
            get { return _netNfsd; }
            set { _netNfsd = value; }
        }

        private NetSock _netSock;
        [JsonProperty("net-sock")]
        [JsonPropertyName("net-sock")]
        public NetSock NetSock
        {
            get { return _netSock; }
            set { _netSock = value; }
        }

        /// <summary>
        /// Entries carry their own Cpu string; nothing here links them to the CpuLoad entries of
        /// the same sample.
        /// </summary>
        private List<Softnet> _softnet;
        [JsonProperty("softnet")]
        [JsonPropertyName("softnet")]
        public List<Softnet> Softnet
        {
            get { return _softnet; }
            set { _softnet = value; }
        }
    }

    /// <summary>
    /// All nine fields are doubles. VmeffPercent is stored as read and is not derived from Pgsteal
    /// or the scan fields.
    /// </summary>
    public class Paging
    {
        private double _pgpgin;
        [JsonProperty("pgpgin")]
        [JsonPropertyName("pgpgin")]
        public double Pgpgin
        {
            get { return _pgpgin; }
            set { _pgpgin = value; }
        }

        private double _pgpgout;
        [JsonProperty("pgpgout")]
        [JsonPropertyName("pgpgout")]
        public double Pgpgout
        {
            get { return _pgpgout; }
            set { _pgpgout = value; }
        }

        private double _fault;
        [JsonProperty("fault")]
        [JsonPropertyName("fault")]
        public double Fault
        {
            get { return _fault; }
            set { _fault = value; }
        }

        private double _majflt;
        [JsonProperty("majflt")]
        [JsonPropertyName("majflt")]
        public double Majflt
        {
            get { return _majflt; }
            set { _majflt = value; }
        }

        private double _pgfree;
        [JsonProperty("pgfree")]
        [JsonPropertyName("pgfree")]
        public double Pgfree
        {
            get { return _pgfree; }
            set { _pgfree = value; }
        }

        private double _pgscank;
        [JsonProperty("pgscank")]
        [JsonPropertyName("pgscank")]
        public double Pgscank
        {
            get { return _pgscank; }
            set { _pgscank = value; }
        }

        private double _pgscand;
        [JsonProperty("pgscand")]
        [JsonPropertyName("pgscand")]
        public double Pgscand
        {
            get { return _pgscand; }
            set { _pgscand = value; }
        }

        private double _pgsteal;
        [JsonProperty("pgsteal")]
        [JsonPropertyName("pgsteal")]
        public double Pgsteal
        {
            get { return _pgsteal; }
            set { _pgsteal = value; }
        }

        private double _vmeffPercent;
        [JsonProperty("vmeff-percent")]
        [JsonPropertyName("vmeff-percent")]
        public double VmeffPercent
        {
            get { return _vmeffPercent; }
            set { _vmeffPercent = value; }
        }
    }

    /// <summary>
    /// Both fields are doubles, so fractional values are accepted; a missing key leaves 0.
    /// </summary>
    public class ProcessAndContextSwitch
    {
        private double _proc;
        [JsonProperty("proc")]
        [JsonPropertyName("proc")]
        public double Proc
        {
            get { return _proc; }
            set { _proc = value; }
        }

        private double _cswch;
        [JsonProperty("cswch")]
        [JsonPropertyName("cswch")]
        public double Cswch
        {
            get { return _cswch; }
            set { _cswch = value; }
        }
    }

    /// <summary>
    /// Holds three nested objects under "psi-cpu", "psi-io" and "psi-mem", each of which is null
    /// when its key is absent.
    /// </summary>
    public class Psi
    {
        private PsiCpu _psiCpu;
        [JsonProperty("psi-cpu")]
        [JsonPropertyName("psi-cpu")]
        public PsiCpu PsiCpu
        {
            get { return _psiCpu; }
            set { _psiCpu = value; }
        }

        private PsiIo _psiIo;
        [JsonProperty("psi-io")]
        [JsonPropertyName("psi-io")]
        public PsiIo PsiIo
        {
            get { return _psiIo; }
            set { _psiIo = value; }
        }

        private PsiMem _psiMem;
        [JsonProperty("psi-mem")]
        [JsonPropertyName("psi-mem")]
        public PsiMem PsiMem
        {
            get { return _psiMem; }
            set { _psiMem = value; }
        }
    }

    /// <summary>
    /// Has only the four some_* keys. Unlike PsiIo and PsiMem it has no full_* properties, so
    /// full_* keys under "psi-cpu" are silently skipped by both serializers with default settings.
    /// </summary>
    public class PsiCpu
    {
        private double _someAvg10;
        [JsonProperty("some_avg10")]
        [JsonPropertyName("some_avg10")]
        public double SomeAvg10
        {
            get { return _someAvg10; }
            set { _someAvg10 = value; }
        }

        private double _someAvg60;
        [JsonProperty("some_avg60")]
        [JsonPropertyName("some_avg60")]
        public double SomeAvg60
        {
            get { return _someAvg60; }
            set { _someAvg60 = value; }
        }

        private double _someAvg300;
        [JsonProperty("some_avg300")]
        [JsonPropertyName("some_avg300")]
        public double SomeAvg300
        {
            get { return _someAvg300; }
            set { _someAvg300 = value; }
        }

        private double _someAvg;
        [JsonProperty("some_avg")]
        [JsonPropertyName("some_avg")]
        public double SomeAvg
        {
            get { return _someAvg; }
            set { _someAvg = value; }
        }
    }

    /// <summary>
    /// Its eight fields match PsiMem one for one, yet the two are separate classes, so a change
    /// meant for both has to be made in each.
    /// </summary>
    public class PsiIo
    {
        private double _someAvg10;
        [JsonProperty("some_avg10")]
        [JsonPropertyName("some_avg10")]
        public double SomeAvg10
        {
            get { return _someAvg10; }
            set { _someAvg10 = value; }
        }

        private double _someAvg60;
        [JsonProperty("some_avg60")]
        [JsonPropertyName("some_avg60")]
        public double SomeAvg60
        {
            get { return _someAvg60; }
            set { _someAvg60 = value; }
        }

        private double _someAvg300;
        [JsonProperty("some_avg300")]
        [JsonPropertyName("some_avg300")]
        public double SomeAvg300
        {
            get { return _someAvg300; }
            set { _someAvg300 = value; }
        }

        private double _someAvg;
        [JsonProperty("some_avg")]
        [JsonPropertyName("some_avg")]
        public double SomeAvg
        {
            get { return _someAvg; }
            set { _someAvg = value; }
        }

        private double _fullAvg10;
        [JsonProperty("full_avg10")]
        [JsonPropertyName("full_avg10")]
        public double FullAvg10
        {
            get { return _fullAvg10; }
            set { _fullAvg10 = value; }
        }

        private double _fullAvg60;
        [JsonProperty("full_avg60")]
        [JsonPropertyName("full_avg60")]
        public double FullAvg60
        {
            get { return _fullAvg60; }
            set { _fullAvg60 = value; }
        }

        private double _fullAvg300;
        [JsonProperty("full_avg300")]
        [JsonPropertyName("full_avg300")]
        public double FullAvg300
        {
            get { return _fullAvg300; }
            set { _fullAvg300 = value; }
        }

        private double _fullAvg;
        [JsonProperty("full_avg")]
        [JsonPropertyName("full_avg")]
        public double FullAvg
        {
            get { return _fullAvg; }
            set { _fullAvg = value; }
        }
    }

    /// <summary>
    /// Same keys and types as PsiIo. The keys use underscores rather than hyphens, taken verbatim
    /// from the attributes.
    /// </summary>
    public class PsiMem
    {
        private double _someAvg10;
        [JsonProperty("some_avg10")]
        [JsonPropertyName("some_avg10")]
        public double SomeAvg10
        {
            get { return _someAvg10; }
            set { _someAvg10 = value; }
        }

        private double _someAvg60;
        [JsonProperty("some_avg60")]
        [JsonPropertyName("some_avg60")]
        public double SomeAvg60
        {
            get { return _someAvg60; }
            set { _someAvg60 = value; }
        }

        private double _someAvg300;
        [JsonProperty("some_avg300")]
        [JsonPropertyName("some_avg300")]
        public double SomeAvg300
        {
            get { return _someAvg300; }
            set { _someAvg300 = value; }
        }

        private double _someAvg;
        [JsonProperty("some_avg")]
        [JsonPropertyName("some_avg")]
        public double SomeAvg
        {
            get { return _someAvg; }
            set { _someAvg = value; }
        }

        private double _fullAvg10;
        [JsonProperty("full_avg10")]
        [JsonPropertyName("full_avg10")]
        public double FullAvg10
        {
            get { return _fullAvg10; }
            set { _fullAvg10 = value; }
        }

        private double _fullAvg60;
        [JsonProperty("full_avg60")]
        [JsonPropertyName("full_avg60")]
        public double FullAvg60
        {
            get { return _fullAvg60; }
            set { _fullAvg60 = value; }
        }

        private double _fullAvg300;
        [JsonProperty("full_avg300")]
        [JsonPropertyName("full_avg300")]
        public double FullAvg300
        {
            get { return _fullAvg300; }
            set { _fullAvg300 = value; }
        }

        private double _fullAvg;
        [JsonProperty("full_avg")]
        [JsonPropertyName("full_avg")]
        public double FullAvg
        {
            get { return _fullAvg; }
            set { _fullAvg = value; }
        }
    }

    /// <summary>
    /// RunqSz, PlistSz and Blocked are ints while Ldavg1, Ldavg5 and Ldavg15 are doubles. The int
    /// fields reject fractional or out-of-range numbers during deserialization, whereas the doubles
    /// accept them.
    /// </summary>
    public class Queue
    {
        private int _runqSz;
        [JsonProperty("runq-sz")]
        [JsonPropertyName("runq-sz")]
        public int RunqSz
        {
            get { return _runqSz; }
            set { _runqSz = value; }
        }

        private int _plistSz;
        [JsonProperty("plist-sz")]
        [JsonPropertyName("plist-sz")]
        public int PlistSz
        {
            get { return _plistSz; }
            set { _plistSz = value; }
        }

        private double _ldavg1;
        [JsonProperty("ldavg-1")]
        [JsonPropertyName("ldavg-1")]
        public double Ldavg1
        {
            get { return _ldavg1; }
            set { _ldavg1 = value; }
        }

        private double _ldavg5;
        [JsonProperty("ldavg-5")]
        [JsonPropertyName("ldavg-5")]
        public double Ldavg5
        {
            get { return _ldavg5; }
            set { _ldavg5 = value; }
        }

        private double _ldavg15;
        [JsonProperty("ldavg-15")]
        [JsonPropertyName("ldavg-15")]
        public double Ldavg15
        {
            get { return _ldavg15; }
            set { _ldavg15 = value; }
        }

        private int _blocked;
        [JsonProperty("blocked")]
        [JsonPropertyName("blocked")]
        public int Blocked
        {
            get { return _blocked; }
            set { _blocked = value; }
        }
    }

    /// <summary>
    /// Entry point for deserialization. For example,
    /// JsonConvert.DeserializeObject&lt;SystemResourceUsage.Root&gt;(text) and
    /// JsonSerializer.Deserialize&lt;SystemResourceUsage.Root&gt;(text) both fill this same tree.
    /// If the top-level object lacks a "sysstat" key, Sysstat stays null and the call still
    /// succeeds, so callers must check it. Newtonsoft falls back to case-insensitive key matching,
    /// while System.Text.Json with default options matches exactly, so a key spelled "SysStat" is
    /// read by the first serializer and ignored by the second. When writing, both serializers emit
    /// every property by default, so a round trip turns absent keys into explicit null or 0.
    /// </summary>
    public class Root
    {
        private Sysstat _sysstat;
        [JsonProperty("sysstat")]
        [JsonPropertyName("sysstat")]
        public Sysstat Sysstat
        {
            get { return _sysstat; }
            set { _sysstat = value; }
        }
    }

    /// <summary>
    /// One entry of the "serial" list. Line is an int and the other six fields are doubles. Nothing
    /// checks that Line values are unique, so duplicates are kept as separate entries.
    /// </summary>
    public class Serial
    {
        private int _line;
        [JsonProperty("line")]
        [JsonPropertyName("line")]
        public int Line
        {
            get { return _line; }
            set { _line = value; }
        }

        private double _rcvin;
        [JsonProperty("rcvin")]
        [JsonPropertyName("rcvin")]
        public double Rcvin
        {
            get { return _rcvin; }
            set { _rcvin = value; }
        }

        private double _xmtin;
        [JsonProperty("xmtin")]
        [JsonPropertyName("xmtin")]
        public double Xmtin
        {
            get { return _xmtin; }
            set { _xmtin = value; }
        }

        private double _framerr;
        [JsonProperty("framerr")]
        [JsonPropertyName("framerr")]
        public double Framerr
        {
            get { return _framerr; }
            set { _framerr = value; }
        }

        private double _prtyerr;
        [JsonProperty("prtyerr")]
        [JsonPropertyName("prtyerr")]
        public double Prtyerr
        {
            get { return _prtyerr; }
            set { _prtyerr = value; }
        }

        private double _brk;
        [JsonProperty("brk")]
        [JsonPropertyName("brk")]
        public double Brk
        {
            get { return _brk; }
            set { _brk = value; }
        }

        private double _ovrun;
        [JsonProperty("ovrun")]
        [JsonPropertyName("ovrun")]
        public double Ovrun
        {
            get { return _ovrun; }
            set { _ovrun = value; }
        }
    }

    /// <summary>
    /// One entry of Network's "softnet" list. Cpu is a string with the same number-versus-text
    /// difference between serializers as CpuLoad.Cpu. The rx_rps and flw_lim keys use underscores
    /// where most keys in these classes use hyphens, so they must be copied exactly.
    /// </summary>
    public class Softnet
    {
        private string _cpu;
        [JsonProperty("cpu")]
        [JsonPropertyName("cpu")]
        public string Cpu
        {
            get { return _cpu; }
            set { _cpu = value; }
        }

        private double _total;
        [JsonProperty("total")]
        [JsonPropertyName("total")]
        public double Total
        {
            get { return _total; }
            set { _total = value; }
        }

        private double _dropd;
        [JsonProperty("dropd")]
        [JsonPropertyName("dropd")]
        public double Dropd
        {
            get { return _dropd; }
            set { _dropd = value; }
        }

        private double _squeezd;
        [JsonProperty("squeezd")]
        [JsonPropertyName("squeezd")]
        public double Squeezd
        {
            get { return _squeezd; }
            set { _squeezd = value; }
        }

        private double _rxRps;
        [JsonProperty("rx_rps")]
        [JsonPropertyName("rx_rps")]
        public double RxRps
        {
            get { return _rxRps; }
            set { _rxRps = value; }
        }

        private double _flwLim;
        [JsonProperty("flw_lim")]
        [JsonPropertyName("flw_lim")]
        public double FlwLim
        {
            get { return _flwLim; }
            set { _flwLim = value; }
        }
    }

    /// <summary>
    /// One timestamped sample inside Host.Statistics. Each category is its own property, so a
    /// sample that omits a category leaves that property null while the others still fill. Code
    /// reading many samples must check each category rather than assume every sample has the same
    /// shape. The CpuLoad, Serial and Disk lists keep JSON array order.
    /// </summary>
    public class Statistic
    {
        /// <summary>
        /// Null when the sample has no "timestamp" key; nothing here orders or validates samples by
        /// it.
        /// </summary>
        private Timestamp _timestamp;
        [JsonProperty("timestamp")]
        [JsonPropertyName("timestamp")]
        public Timestamp Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }

        /// <summary>
        /// Typed List&lt;CpuLoad&gt; while also named CpuLoad. The type argument resolves to the
        /// nested class because type positions look up only types.
        /// </summary>
        private List<CpuLoad> _cpuLoad;
        [JsonProperty("cpu-load")]
        [JsonPropertyName("cpu-load")]
        public List<CpuLoad> CpuLoad
        {
            get { return _cpuLoad; }
            set { _cpuLoad = value; }
        }

        private ProcessAndContextSwitch _processAndContextSwitch;
        [JsonProperty("process-and-context-switch")]
        [JsonPropertyName("process-and-context-switch")]
        public ProcessAndContextSwitch ProcessAndContextSwitch
        {
            get { return _processAndContextSwitch; }
            set { _processAndContextSwitch = value; }
        }

        private SwapPages _swapPages;
        [JsonProperty("swap-pages")]
        [JsonPropertyName("swap-pages")]
        public SwapPages SwapPages
        {
            get { return _swapPages; }
            set { _swapPages = value; }
        }

        private Paging _paging;
        [JsonProperty("paging")]
        [JsonPropertyName("paging")]
        public Paging Paging
        {
            get { return _paging; }
            set { _paging = value; }
        }

        private Io _io;
        [JsonProperty("io")]
        [JsonPropertyName("io")]
        public Io Io
        {
            get { return _io; }
            set { _io = value; }
        }

        private Memory _memory;
        [JsonProperty("memory")]
        [JsonPropertyName("memory")]
        public Memory Memory
        {
            get { return _memory; }
            set { _memory = value; }
        }

        private Hugepages _hugepages;
        [JsonProperty("hugepages")]
        [JsonPropertyName("hugepages")]
        public Hugepages Hugepages
        {
            get { return _hugepages; }
            set { _hugepages = value; }
        }

        private Kernel _kernel;
        [JsonProperty("kernel")]
        [JsonPropertyName("kernel")]
        public Kernel Kernel
        {
            get { return _kernel; }
            set { _kernel = value; }
        }

        private Queue _queue;
        [JsonProperty("queue")]
        [JsonPropertyName("queue")]
        public Queue Queue
        {
            get { return _queue; }
            set { _queue = value; }
        }

        /// <summary>
        /// Null when "serial" is absent; an empty JSON array gives an empty list instead.
        /// </summary>
        private List<Serial> _serial;
        [JsonProperty("serial")]
        [JsonPropertyName("serial")]
        public List<Serial> Serial
        {
            get { return _serial; }
            set { _serial = value; }
        }

        /// <summary>
        /// Entries may use either key spelling handled in Disk, and a single list can mix them.
        /// </summary>
        private List<Disk> _disk;
        [JsonProperty("disk")]
        [JsonPropertyName("disk")]
        public List<Disk> Disk
        {
            get { return _disk; }
            set { _disk = value; }
        }

        private Network _network;
        [JsonProperty("network")]
        [JsonPropertyName("network")]
        public Network Network
        {
            get { return _network; }
            set { _network = value; }
        }

        private Psi _psi;
        [JsonProperty("psi")]
        [JsonPropertyName("psi")]
        public Psi Psi
        {
            get { return _psi; }
            set { _psi = value; }
        }
    }

    /// <summary>
    /// Both fields are doubles filled from "swap-pages"; they stay 0 when their keys are missing.
    /// </summary>
    public class SwapPages
    {
        private double _pswpin;
        [JsonProperty("pswpin")]
        [JsonPropertyName("pswpin")]
        public double Pswpin
        {
            get { return _pswpin; }
            set { _pswpin = value; }
        }

        private double _pswpout;
        [JsonProperty("pswpout")]
        [JsonPropertyName("pswpout")]
        public double Pswpout
        {
            get { return _pswpout; }
            set { _pswpout = value; }
        }
    }

    /// <summary>
    /// The "hosts" value must be a JSON array: a single object there makes both serializers throw,
    /// and an absent key leaves Hosts null.
    /// </summary>
    public class Sysstat
    {
        private List<Host> _hosts;
        [JsonProperty("hosts")]
        [JsonPropertyName("hosts")]
        public List<Host> Hosts
        {
            get { return _hosts; }
            set { _hosts = value; }
        }
    }

    /// <summary>
    /// Per-sample time stamp. Date and Time stay strings, so combining them into a DateTime is left
    /// to callers. Utc and Interval are ints, so they reject fractional values, and a missing key
    /// leaves them at 0.
    /// </summary>
    public class Timestamp
    {
        private string _date;
        [JsonProperty("date")]
        [JsonPropertyName("date")]
        public string Date
        {
            get { return _date; }
            set { _date = value; }
        }

        private string _time;
        [JsonProperty("time")]
        [JsonPropertyName("time")]
        public string Time
        {
            get { return _time; }
            set { _time = value; }
        }

        /// <summary>
        /// An int with the Int32 range limit; the class neither converts it nor compares it with
        /// Date and Time.
        /// </summary>
        private int _utc;
        [JsonProperty("utc")]
        [JsonPropertyName("utc")]
        public int Utc
        {
            get { return _utc; }
            set { _utc = value; }
        }

        /// <summary>
        /// Stored as read. Nothing here checks it against the gap between consecutive samples'
        /// timestamps.
        /// </summary>
        private int _interval;
        [JsonProperty("interval")]
        [JsonPropertyName("interval")]
        public int Interval
        {
            get { return _interval; }
            set { _interval = value; }
        }
    }
}
