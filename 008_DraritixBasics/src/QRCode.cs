/*
 * Builds a QR Code symbol from a string or an array of character codes and paints it with
 * System.Drawing. BuildMatrix drives the work: optional tilde expansion, then header segments
 * (structured append, ECI, FNC1) and data segments written into a QRCodeBitBuffer, either in one
 * fixed mode or through EncodeAuto, which picks a mode per character and encodes the resulting
 * runs. Version selection encodes again whenever the search crosses the 9/26 boundaries where
 * character count fields widen. CreateCodewords then pads the bits, splits them into blocks, adds
 * Reed-Solomon codewords and interleaves them. The codewords fill a QRCodeMatrix that PaintBarcode
 * draws module by module, recording the symbol's right and bottom edge in currentX and currentY,
 * which CreateImage reads afterwards to crop its bitmap.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using CodeBarcode;

namespace Draritix.Basics

{
    // QRCode Class
    public class QRCode {
        /// <summary>
        /// Values for the Encoding property and for the per-position mode array in EncodeAuto,
        /// where EncodingAuto also marks the undecided state. BuildMatrix's switch has no default
        /// branch, so an Encoding value outside these constants appends no data segment.
        /// </summary>
        public const int EncodingAlpha = 0;
        public const int EncodingByte = 1;
        public const int EncodingNumeric = 2;
        public const int ENC_KANJI = 3;
        public const int EncodingAuto = 4;

        /// <summary>
        /// Levels are used directly as the second index into capacityTable and matched against the
        /// level column of blockTable rows, so ErrorCorrectionLevel must lie in 0 to 3.
        /// </summary>
        public const int CorrectionLevelL = 0;
        public const int CorrectionLevelM = 1;
        public const int CorrectionLevelQ = 2;
        public const int CorrectionLevelH = 3;

        /// <summary>
        /// Fnc1Mode values: First writes mode indicator 5 after the other headers, Second writes
        /// mode 9 followed by the 8-bit application indicator, and None or any other value writes
        /// nothing.
        /// </summary>
        private const int Fnc1ModeNone = 0;
        private const int Fnc1ModeFirst = 1;
        private const int Fnc1ModeSecond = 2;

        /// <summary>
        /// Fill value of controlChars for result positions that carry no ~e escape.
        /// </summary>
        private const int NoControlChar = -1;

        // Columns of the block table.
        private const int BlockLevelIndex = 2;
        /// <summary>
        /// Indexes into one blockTable row: number of blocks, codewords per block (data plus error
        /// correction) and data codewords per block; the error correction count per block is the
        /// difference of the last two.
        /// </summary>
        private const int BlockCountIndex = 4;
        private const int BlockTotalCodewordsIndex = 5;
        private const int BlockDataCodewordsIndex = 6;

        // Columns of the capacity table.
        private const int CapacityVersionIndex = 0;
        /// <summary>
        /// Column 2 is the number of data codewords and column 3 the same capacity in bits, eight
        /// times as large; version 1 level M gives 16 and 128.
        /// </summary>
        private const int CapacityDataCodewordsIndex = 2;
        private const int CapacityDataBitsIndex = 3;

        // Mode indicators.
        private const int ModeNumeric = 1;
        /// <summary>
        /// Each indicator is appended as a 4-bit value at the start of its segment.
        /// </summary>
        private const int ModeAlphanumeric = 2;
        private const int ModeByte = 4;
        private const int ModeKanji = 8;
        private const int ModeFnc1First = 5;
        private const int ModeFnc1Second = 9;
        private const int ModeEci = 7;

        protected static int d1 = 0;

        /// <summary>
        /// When true, AddStructuredAppend puts a 20-bit header at the front of every encoding
        /// attempt.
        /// </summary>
        protected bool structuredAppend;
        /// <summary>
        /// Starts false; when true, BuildMatrix runs ProcessTildeSequences on Code before encoding.
        /// </summary>
        protected bool processTilde;
        /// <summary>
        /// Filled by ProcessTildeSequences with one slot per input character; indexes are positions
        /// in the processed text and hold an ECI number or NoControlChar. Reset to null at the
        /// start of every BuildMatrix.
        /// </summary>
        protected int[] controlChars;
        protected int correctionLevel;
        /// <summary>
        /// When non-null, used as the data in place of the characters of Code; the processed text
        /// is then only checked for null.
        /// </summary>
        protected int[] codeBinary;
        /// <summary>
        /// Both are one-based; AddStructuredAppend writes each minus one in 4 bits, so values 1 to
        /// 16 fit.
        /// </summary>
        protected int structuredAppendCounter = 1;
        protected int structuredAppendIndex = 1;
        protected bool redraw = true;
        /// <summary>
        /// Version used by the last BuildMatrix, -1 before the first. Each build starts it at
        /// preferredVersion (raised to 1 if lower) and the version search may only increase it.
        /// </summary>
        protected int selectedVersion = -1;
        protected int preferredVersion = 1;
        /// <summary>
        /// -1 means no ECI segment; any larger value is written by AddEci.
        /// </summary>
        protected int eci = -1;
        /// <summary>
        /// When false, the preferred version is used even if the data does not fit, and
        /// CreateCodewords then throws.
        /// </summary>
        protected bool autoConfigurate = true;
        protected int encoding = EncodingAuto;

        /// <summary>
        /// Replaced by each BuildMatrix and read by PaintBarcode.
        /// </summary>
        internal QRCodeMatrix matrix;

        /// <summary>
        /// Right and bottom pixel edge of the last painted symbol; addBarWithHeight also advances
        /// currentX as it lays bars.
        /// </summary>
        private int currentX;
        private int currentY;
        private int fnc1Mode;
        private byte applicationIndicator;
        /// <summary>
        /// Pixel gap left of and above the symbol; CreateImage adds the same amount again on the
        /// right and bottom.
        /// </summary>
        private int margin = 30;
        /// <summary>
        /// Pixel side length of one module square, and the unit bar width in paintCharWithHeight.
        /// </summary>
        private int moduleSize = 4;
        private Color barForeColor = Color.Black;
        private Color barBackColor = Color.White;
        private string code = "";
        /// <summary>
        /// Bitmap dimensions used by CreateImage; the symbol plus margins must fit inside, because
        /// the crop rectangle is taken from this bitmap.
        /// </summary>
        private Size size = new Size(1000, 1000);

        /// <summary>
        /// Pairs of a character and its value as text, 45 entries: digits as 0 to 9, A to Z as 10
        /// to 35, then space and eight symbols as 36 to 44. GetAlphanumericValue searches it
        /// linearly, and the values act as base-45 digits when pairs are packed.
        /// </summary>
        private string[][] alphanumericTable = new string[][] {
            new string[] {"0", "0"}, new string[] {"6", "6"}, new string[] {"C", "12"}, new string[] {"I", "18"}, new string[] {"O", "24"}, new string[] {"U", "30"}, new string[] {" ", "36"}, new string[] {".", "42"},
            new string[] {"1", "1"}, new string[] {"7", "7"}, new string[] {"D", "13"}, new string[] {"J", "19"}, new string[] {"P", "25"}, new string[] {"V", "31"}, new string[] {"$", "37"}, new string[] {"/", "43"},
            new string[] {"2", "2"}, new string[] {"8", "8"}, new string[] {"E", "14"}, new string[] {"K", "20"}, new string[] {"Q", "26"}, new string[] {"W", "32"}, new string[] {"%", "38"}, new string[] {":", "44"},
            new string[] {"3", "3"}, new string[] {"9", "9"}, new string[] {"F", "15"}, new string[] {"L", "21"}, new string[] {"R", "27"}, new string[] {"X", "33"}, new string[] {"*", "39"},
            new string[] {"4", "4"}, new string[] {"A", "10"}, new string[] {"G", "16"}, new string[] {"M", "22"}, new string[] {"S", "28"}, new string[] {"Y", "34"}, new string[] {"+", "40"},
            new string[] {"5", "5"}, new string[] {"B", "11"}, new string[] {"H", "17"}, new string[] {"N", "23"}, new string[] {"T", "29"}, new string[] {"Z", "35"}, new string[] {"-", "41"}
        };

        // Per version: version, modules per side, and further format data.
        private int[][] versionTable = new int[][] {
            new int[] {1, 21, 202, 31, 208, 26, 0},
            new int[] {2, 25, 235, 31, 359, 44, 7},
            new int[] {3, 29, 243, 31, 567, 70, 7},
            new int[] {4, 33, 251, 31, 807, 100, 7},
            new int[] {5, 37, 259, 31, 1079, 134, 7},
            new int[] {6, 41, 267, 31, 1383, 172, 7},
            new int[] {7, 45, 390, 67, 1568, 196, 0},
            new int[] {8, 49, 398, 67, 1936, 242, 0},
            new int[] {9, 53, 406, 67, 2336, 292, 0},
            new int[] {10, 57, 414, 67, 2768, 346, 0},
            new int[] {11, 61, 422, 67, 3232, 404, 0},
            new int[] {12, 65, 430, 67, 3728, 466, 0},
            new int[] {13, 69, 438, 67, 4256, 532, 0},
            new int[] {14, 73, 611, 67, 4651, 581, 3},
            new int[] {15, 77, 619, 67, 5243, 655, 3},
            new int[] {16, 81, 627, 67, 5867, 733, 3},
            new int[] {17, 85, 635, 67, 6523, 815, 3},
            new int[] {18, 89, 643, 67, 7211, 901, 3},
            new int[] {19, 93, 651, 67, 7931, 991, 3},
            new int[] {20, 97, 659, 67, 8683, 1085, 3},
            new int[] {21, 101, 882, 67, 9252, 1156, 4},
            new int[] {22, 105, 890, 67, 10068, 1258, 4},
            new int[] {23, 109, 898, 67, 10916, 1364, 4},
            new int[] {24, 113, 906, 67, 11796, 1474, 4},
            new int[] {25, 117, 914, 67, 12708, 1588, 4},
            new int[] {26, 121, 922, 67, 13652, 1706, 4},
            new int[] {27, 125, 930, 67, 14628, 1828, 4},
            new int[] {28, 129, 1203, 67, 15371, 1921, 3},
            new int[] {29, 133, 1211, 67, 16411, 2051, 3},
            new int[] {30, 137, 1219, 67, 17483, 2185, 3},
            new int[] {31, 141, 1227, 67, 18587, 2323, 3},
            new int[] {32, 145, 1235, 67, 19723, 2465, 3},
            new int[] {33, 149, 1243, 67, 20891, 2611, 3},
            new int[] {34, 153, 1251, 67, 22091, 2761, 3},
            new int[] {35, 157, 1574, 67, 23008, 2876, 0},
            new int[] {36, 161, 1582, 67, 24272, 3034, 0},
            new int[] {37, 165, 1590, 67, 25568, 3196, 0},
            new int[] {38, 169, 1598, 67, 26896, 3362, 0},
            new int[] {39, 173, 1606, 67, 28256, 3532, 0},
            new int[] {40, 177, 1614, 67, 29648, 3706, 0}
        };

        // Per version and correction level: version, level, data codewords, data bits and character capacities.
        private int[][][] capacityTable = new int[][][] {
            new int[][] {new int[] {1, 0, 19, 152, 41, 25, 17, 10}, new int[] {1, 1, 16, 128, 34, 20, 14, 8}, new int[] {1, 2, 13, 104, 27, 16, 11, 7}, new int[] {1, 3, 9, 72, 17, 10, 7, 4}},
            new int[][] {new int[] {2, 0, 34, 272, 77, 47, 32, 20}, new int[] {2, 1, 28, 224, 63, 38, 26, 16}, new int[] {2, 2, 22, 176, 48, 29, 20, 12}, new int[] {2, 3, 16, 128, 34, 20, 14, 8}},
            new int[][] {new int[] {3, 0, 55, 440, 127, 77, 53, 32}, new int[] {3, 1, 44, 352, 101, 61, 42, 26}, new int[] {3, 2, 34, 272, 77, 47, 32, 20}, new int[] {3, 3, 26, 208, 58, 35, 24, 15}},
            new int[][] {new int[] {4, 0, 80, 640, 187, 114, 78, 48}, new int[] {4, 1, 64, 512, 149, 90, 62, 38}, new int[] {4, 2, 48, 384, 111, 67, 46, 28}, new int[] {4, 3, 36, 288, 82, 50, 34, 21}},
            new int[][] {new int[] {5, 0, 108, 864, 255, 154, 106, 65}, new int[] {5, 1, 86, 688, 202, 122, 84, 52}, new int[] {5, 2, 62, 496, 144, 87, 60, 37}, new int[] {5, 3, 46, 368, 106, 64, 44, 27}},
            new int[][] {new int[] {6, 0, 136, 1088, 322, 195, 134, 82}, new int[] {6, 1, 108, 864, 255, 154, 106, 65}, new int[] {6, 2, 76, 608, 178, 108, 74, 45}, new int[] {6, 3, 60, 480, 139, 84, 58, 36}},
            new int[][] {new int[] {7, 0, 156, 1248, 370, 224, 154, 95}, new int[] {7, 1, 124, 992, 293, 178, 122, 75}, new int[] {7, 2, 88, 704, 207, 125, 86, 53}, new int[] {7, 3, 66, 528, 154, 93, 64, 39}},
            new int[][] {new int[] {8, 0, 194, 1552, 461, 279, 192, 118}, new int[] {8, 1, 154, 1232, 365, 221, 152, 93}, new int[] {8, 2, 110, 880, 259, 157, 108, 66}, new int[] {8, 3, 86, 688, 202, 122, 84, 52}},
            new int[][] {new int[] {9, 0, 232, 1856, 552, 335, 230, 141}, new int[] {9, 1, 182, 1456, 432, 262, 180, 111}, new int[] {9, 2, 132, 1056, 312, 189, 130, 80}, new int[] {9, 3, 100, 800, 235, 143, 98, 60}},
            new int[][] {new int[] {10, 0, 274, 2192, 652, 395, 271, 167}, new int[] {10, 1, 216, 1728, 513, 311, 213, 131}, new int[] {10, 2, 154, 1232, 364, 221, 151, 93}, new int[] {10, 3, 122, 976, 288, 174, 119, 74}},
            new int[][] {new int[] {11, 0, 324, 2592, 772, 468, 321, 198}, new int[] {11, 1, 254, 2032, 604, 366, 251, 155}, new int[] {11, 2, 180, 1440, 427, 259, 177, 109}, new int[] {11, 3, 140, 1120, 331, 200, 137, 85}},
            new int[][] {new int[] {12, 0, 370, 2960, 883, 535, 367, 226}, new int[] {12, 1, 290, 2320, 691, 419, 287, 177}, new int[] {12, 2, 206, 1648, 489, 296, 203, 125}, new int[] {12, 3, 158, 1264, 374, 227, 155, 96}},
            new int[][] {new int[] {13, 0, 428, 3424, 1022, 619, 425, 262}, new int[] {13, 1, 334, 2672, 796, 483, 331, 204}, new int[] {13, 2, 244, 1952, 580, 352, 241, 149}, new int[] {13, 3, 180, 1440, 427, 259, 177, 109}},
            new int[][] {new int[] {14, 0, 461, 3688, 1101, 667, 458, 282}, new int[] {14, 1, 365, 2920, 871, 528, 362, 223}, new int[] {14, 2, 261, 2088, 621, 376, 258, 159}, new int[] {14, 3, 197, 1576, 468, 283, 194, 120}},
            new int[][] {new int[] {15, 0, 523, 4184, 1250, 758, 520, 320}, new int[] {15, 1, 415, 3320, 991, 600, 412, 254}, new int[] {15, 2, 295, 2360, 703, 426, 292, 180}, new int[] {15, 3, 223, 1784, 530, 321, 220, 136}},
            new int[][] {new int[] {16, 0, 589, 4712, 1408, 854, 586, 361}, new int[] {16, 1, 453, 3624, 1082, 656, 450, 277}, new int[] {16, 2, 325, 2600, 775, 470, 322, 198}, new int[] {16, 3, 253, 2024, 602, 365, 250, 154}},
            new int[][] {new int[] {17, 0, 647, 5176, 1548, 938, 644, 397}, new int[] {17, 1, 507, 4056, 1212, 734, 504, 310}, new int[] {17, 2, 367, 2936, 876, 531, 364, 224}, new int[] {17, 3, 283, 2264, 674, 408, 280, 173}},
            new int[][] {new int[] {18, 0, 721, 5768, 1725, 1046, 718, 442}, new int[] {18, 1, 563, 4504, 1346, 816, 560, 345}, new int[] {18, 2, 397, 3176, 948, 574, 394, 243}, new int[] {18, 3, 313, 2504, 746, 452, 310, 191}},
            new int[][] {new int[] {19, 0, 795, 6360, 1903, 1153, 792, 488}, new int[] {19, 1, 627, 5016, 1500, 909, 624, 384}, new int[] {19, 2, 445, 3560, 1063, 644, 442, 272}, new int[] {19, 3, 341, 2728, 813, 493, 338, 208}},
            new int[][] {new int[] {20, 0, 861, 6888, 2061, 1249, 858, 528}, new int[] {20, 1, 669, 5352, 1600, 970, 666, 410}, new int[] {20, 2, 485, 3880, 1159, 702, 482, 297}, new int[] {20, 3, 385, 3080, 919, 557, 382, 235}},
            new int[][] {new int[] {21, 0, 932, 7456, 2232, 1352, 929, 572}, new int[] {21, 1, 714, 5712, 1708, 1035, 711, 438}, new int[] {21, 2, 512, 4096, 1224, 742, 509, 314}, new int[] {21, 3, 406, 3248, 969, 587, 403, 248}},
            new int[][] {new int[] {22, 0, 1006, 8048, 2409, 1460, 1003, 618}, new int[] {22, 1, 782, 6256, 1872, 1134, 779, 480}, new int[] {22, 2, 568, 4544, 1358, 823, 565, 348}, new int[] {22, 3, 442, 3536, 1056, 640, 439, 270}},
            new int[][] {new int[] {23, 0, 1094, 8752, 2620, 1588, 1091, 672}, new int[] {23, 1, 860, 6880, 2059, 1248, 857, 528}, new int[] {23, 2, 614, 4912, 1468, 890, 611, 376}, new int[] {23, 3, 464, 3712, 1108, 672, 461, 284}},
            new int[][] {new int[] {24, 0, 1174, 9392, 2812, 1704, 1171, 721}, new int[] {24, 1, 914, 7312, 2188, 1326, 911, 561}, new int[] {24, 2, 664, 5312, 1588, 963, 661, 407}, new int[] {24, 3, 514, 4112, 1228, 744, 511, 315}},
            new int[][] {new int[] {25, 0, 1276, 10208, 3057, 1853, 1273, 784}, new int[] {25, 1, 1000, 8000, 2395, 1451, 997, 614}, new int[] {25, 2, 718, 5744, 1718, 1041, 715, 440}, new int[] {25, 3, 538, 4304, 1286, 779, 535, 330}},
            new int[][] {new int[] {26, 0, 1370, 10960, 3283, 1990, 1367, 842}, new int[] {26, 1, 1062, 8496, 2544, 1542, 1059, 652}, new int[] {26, 2, 754, 6032, 1804, 1094, 751, 462}, new int[] {26, 3, 596, 4768, 1425, 864, 593, 365}},
            new int[][] {new int[] {27, 0, 1468, 11744, 3517, 2132, 1465, 902}, new int[] {27, 1, 1128, 9024, 2701, 1637, 1125, 692}, new int[] {27, 2, 808, 6464, 1933, 1172, 805, 496}, new int[] {27, 3, 628, 5024, 1501, 910, 625, 385}},
            new int[][] {new int[] {28, 0, 1531, 12248, 3669, 2223, 1528, 940}, new int[] {28, 1, 1193, 9544, 2857, 1732, 1190, 732}, new int[] {28, 2, 871, 6968, 2085, 1263, 868, 534}, new int[] {28, 3, 661, 5288, 1581, 958, 658, 405}},
            new int[][] {new int[] {29, 0, 1631, 13048, 3909, 2369, 1628, 1002}, new int[] {29, 1, 1267, 10136, 3035, 1839, 1264, 778}, new int[] {29, 2, 911, 7288, 2181, 1322, 908, 559}, new int[] {29, 3, 701, 5608, 1677, 1016, 698, 430}},
            new int[][] {new int[] {30, 0, 1735, 13880, 4158, 2520, 1732, 1066}, new int[] {30, 1, 1373, 10984, 3289, 1994, 1370, 843}, new int[] {30, 2, 985, 7880, 2358, 1429, 982, 604}, new int[] {30, 3, 745, 5960, 1782, 1080, 742, 457}},
            new int[][] {new int[] {31, 0, 1843, 14744, 4417, 2677, 1840, 1132}, new int[] {31, 1, 1455, 11640, 3486, 2113, 1452, 894}, new int[] {31, 2, 1033, 8264, 2473, 1499, 1030, 634}, new int[] {31, 3, 793, 6344, 1897, 1150, 790, 486}},
            new int[][] {new int[] {32, 0, 1955, 15640, 4686, 2840, 1952, 1201}, new int[] {32, 1, 1541, 12328, 3693, 2238, 1538, 947}, new int[] {32, 2, 1115, 8920, 2670, 1618, 1112, 684}, new int[] {32, 3, 845, 6760, 2022, 1226, 842, 518}},
            new int[][] {new int[] {33, 0, 2071, 16568, 4965, 3009, 2068, 1273}, new int[] {33, 1, 1631, 13048, 3909, 2369, 1628, 1002}, new int[] {33, 2, 1171, 9368, 2805, 1700, 1168, 719}, new int[] {33, 3, 901, 7208, 2157, 1307, 898, 553}},
            new int[][] {new int[] {34, 0, 2191, 17528, 5253, 3183, 2188, 1347}, new int[] {34, 1, 1725, 13800, 4134, 2506, 1722, 1060}, new int[] {34, 2, 1231, 9848, 2949, 1787, 1228, 756}, new int[] {34, 3, 961, 7688, 2301, 1394, 958, 590}},
            new int[][] {new int[] {35, 0, 2306, 18448, 5529, 3351, 2303, 1417}, new int[] {35, 1, 1812, 14496, 4343, 2632, 1809, 1113}, new int[] {35, 2, 1286, 10288, 3081, 1867, 1283, 790}, new int[] {35, 3, 986, 7888, 2361, 1431, 983, 605}},
            new int[][] {new int[] {36, 0, 2434, 19472, 5836, 3537, 2431, 1496}, new int[] {36, 1, 1914, 15312, 4588, 2780, 1911, 1176}, new int[] {36, 2, 1354, 10832, 3244, 1966, 1351, 832}, new int[] {36, 3, 1054, 8432, 2524, 1530, 1051, 647}},
            new int[][] {new int[] {37, 0, 2566, 20528, 6153, 3729, 2563, 1577}, new int[] {37, 1, 1992, 15936, 4775, 2894, 1989, 1224}, new int[] {37, 2, 1426, 11408, 3417, 2071, 1423, 876}, new int[] {37, 3, 1096, 8768, 2625, 1591, 1093, 673}},
            new int[][] {new int[] {38, 0, 2702, 21616, 6479, 3927, 2699, 1661}, new int[] {38, 1, 2102, 16816, 5039, 3054, 2099, 1292}, new int[] {38, 2, 1502, 12016, 3599, 2181, 1499, 923}, new int[] {38, 3, 1142, 9136, 2735, 1658, 1139, 701}},
            new int[][] {new int[] {39, 0, 2812, 22496, 6743, 4087, 2809, 1729}, new int[] {39, 1, 2216, 17728, 5313, 3220, 2213, 1362}, new int[] {39, 2, 1582, 12656, 3791, 2298, 1579, 972}, new int[] {39, 3, 1222, 9776, 2927, 1774, 1219, 750}},
            new int[][] {new int[] {40, 0, 2956, 23648, 7089, 4296, 2953, 1817}, new int[] {40, 1, 2334, 18672, 5596, 3391, 2331, 1435}, new int[] {40, 2, 1666, 13328, 3993, 2420, 1663, 1024}, new int[] {40, 3, 1276, 10208, 3057, 1852, 1273, 784}}
        };

        // Per version: the error correction block layout for each correction level.
        private static int[][][] blockTable = new int[][][] {
            new int[][] {new int[] {1, 26, 0, 7, 1, 26, 19, 2}, new int[] {1, 26, 1, 10, 1, 26, 16, 4}, new int[] {1, 26, 2, 13, 1, 26, 13, 6}, new int[] {1, 26, 3, 17, 1, 26, 9, 8}},
            new int[][] {new int[] {2, 44, 0, 10, 1, 44, 34, 4}, new int[] {2, 44, 1, 16, 1, 44, 28, 8}, new int[] {2, 44, 2, 22, 1, 44, 22, 11}, new int[] {2, 44, 3, 28, 1, 44, 16, 14}},
            new int[][] {new int[] {3, 70, 0, 15, 1, 70, 55, 7}, new int[] {3, 70, 1, 26, 1, 70, 44, 13}, new int[] {3, 70, 2, 36, 2, 35, 17, 9}, new int[] {3, 70, 3, 44, 2, 35, 13, 11}},
            new int[][] {new int[] {4, 100, 0, 20, 1, 100, 80, 10}, new int[] {4, 100, 1, 36, 2, 50, 32, 9}, new int[] {4, 100, 2, 52, 2, 50, 24, 13}, new int[] {4, 100, 3, 64, 4, 25, 9, 8}},
            new int[][] {new int[] {5, 134, 0, 26, 1, 134, 108, 13}, new int[] {5, 134, 1, 48, 2, 67, 43, 12}, new int[] {5, 134, 2, 72, 2, 33, 15, 9}, new int[] {5, 134, 2, 72, 2, 34, 16, 9}, new int[] {5, 134, 3, 88, 2, 33, 11, 11}, new int[] {5, 134, 3, 88, 2, 34, 12, 11}},
            new int[][] {new int[] {6, 172, 0, 36, 2, 86, 68, 9}, new int[] {6, 172, 1, 64, 4, 43, 27, 8}, new int[] {6, 172, 2, 96, 4, 43, 19, 12}, new int[] {6, 172, 3, 112, 4, 43, 15, 14}},
            new int[][] {new int[] {7, 196, 0, 40, 2, 98, 78, 10}, new int[] {7, 196, 1, 72, 4, 49, 31, 9}, new int[] {7, 196, 2, 108, 2, 32, 14, 9}, new int[] {7, 196, 2, 108, 4, 33, 15, 9}, new int[] {7, 196, 3, 130, 4, 39, 13, 13}, new int[] {7, 196, 3, 130, 1, 40, 14, 13}},
            new int[][] {new int[] {8, 242, 0, 48, 2, 121, 97, 12}, new int[] {8, 242, 1, 88, 2, 60, 38, 11}, new int[] {8, 242, 1, 88, 2, 61, 39, 11}, new int[] {8, 242, 2, 132, 4, 40, 18, 11}, new int[] {8, 242, 2, 132, 2, 41, 19, 11}, new int[] {8, 242, 3, 156, 4, 40, 14, 13}, new int[] {8, 242, 3, 156, 2, 41, 15, 13}},
            new int[][] {new int[] {9, 292, 0, 60, 2, 146, 116, 15}, new int[] {9, 292, 1, 110, 3, 58, 36, 11}, new int[] {9, 292, 1, 110, 2, 59, 37, 11}, new int[] {9, 292, 2, 160, 4, 36, 16, 10}, new int[] {9, 292, 2, 160, 4, 37, 17, 10}, new int[] {9, 292, 3, 192, 4, 36, 12, 12}, new int[] {9, 292, 3, 192, 4, 37, 13, 12}},
            new int[][] {new int[] {10, 346, 0, 72, 2, 86, 68, 9}, new int[] {10, 346, 0, 72, 2, 87, 69, 9}, new int[] {10, 346, 1, 130, 4, 69, 43, 13}, new int[] {10, 346, 1, 130, 1, 70, 44, 13}, new int[] {10, 346, 2, 192, 6, 43, 19, 12}, new int[] {10, 346, 2, 192, 2, 44, 20, 12}, new int[] {10, 346, 3, 224, 6, 43, 15, 14}, new int[] {10, 346, 3, 224, 2, 44, 16, 14}},
            new int[][] {new int[] {11, 404, 0, 80, 4, 101, 81, 10}, new int[] {11, 404, 1, 150, 1, 80, 50, 15}, new int[] {11, 404, 1, 150, 4, 81, 51, 15}, new int[] {11, 404, 2, 224, 4, 50, 22, 14}, new int[] {11, 404, 2, 224, 4, 51, 23, 14}, new int[] {11, 404, 3, 264, 3, 36, 12, 12}, new int[] {11, 404, 3, 264, 8, 37, 13, 12}},
            new int[][] {new int[] {12, 466, 0, 96, 2, 116, 92, 12}, new int[] {12, 466, 0, 96, 2, 117, 93, 12}, new int[] {12, 466, 1, 176, 6, 58, 36, 11}, new int[] {12, 466, 1, 176, 2, 59, 37, 11}, new int[] {12, 466, 2, 260, 4, 46, 20, 13}, new int[] {12, 466, 2, 260, 6, 47, 21, 13}, new int[] {12, 466, 3, 308, 7, 42, 14, 14}, new int[] {12, 466, 3, 308, 4, 43, 15, 14}},
            new int[][] {new int[] {13, 532, 0, 104, 4, 133, 107, 13}, new int[] {13, 532, 1, 198, 8, 59, 37, 11}, new int[] {13, 532, 1, 198, 1, 60, 38, 11}, new int[] {13, 532, 2, 288, 8, 44, 20, 12}, new int[] {13, 532, 2, 288, 4, 45, 21, 12}, new int[] {13, 532, 3, 352, 12, 33, 11, 11}, new int[] {13, 532, 3, 352, 4, 34, 12, 11}},
            new int[][] {new int[] {14, 581, 0, 120, 3, 145, 115, 15}, new int[] {14, 581, 0, 120, 1, 146, 116, 15}, new int[] {14, 581, 1, 216, 4, 64, 40, 12}, new int[] {14, 581, 1, 216, 5, 65, 41, 12}, new int[] {14, 581, 2, 320, 11, 36, 16, 10}, new int[] {14, 581, 2, 320, 5, 37, 17, 10}, new int[] {14, 581, 3, 384, 11, 36, 12, 12}, new int[] {14, 581, 3, 384, 5, 37, 13, 12}},
            new int[][] {new int[] {15, 655, 0, 132, 5, 109, 87, 11}, new int[] {15, 655, 0, 132, 1, 110, 88, 11}, new int[] {15, 655, 1, 240, 5, 65, 41, 12}, new int[] {15, 655, 1, 240, 5, 66, 42, 12}, new int[] {15, 655, 2, 360, 5, 54, 24, 15}, new int[] {15, 655, 2, 360, 7, 55, 25, 15}, new int[] {15, 655, 3, 432, 11, 36, 12, 12}, new int[] {15, 655, 3, 432, 7, 37, 13, 12}},
            new int[][] {new int[] {16, 733, 0, 144, 5, 122, 98, 12}, new int[] {16, 733, 0, 144, 1, 123, 99, 12}, new int[] {16, 733, 1, 280, 7, 73, 45, 14}, new int[] {16, 733, 1, 280, 3, 74, 46, 14}, new int[] {16, 733, 2, 408, 15, 43, 19, 12}, new int[] {16, 733, 2, 408, 2, 44, 20, 12}, new int[] {16, 733, 3, 480, 3, 45, 15, 15}, new int[] {16, 733, 3, 480, 13, 46, 16, 15}},
            new int[][] {new int[] {17, 815, 0, 168, 1, 135, 107, 14}, new int[] {17, 815, 0, 168, 5, 136, 108, 14}, new int[] {17, 815, 1, 308, 10, 74, 46, 14}, new int[] {17, 815, 1, 308, 1, 75, 47, 14}, new int[] {17, 815, 2, 448, 1, 50, 22, 14}, new int[] {17, 815, 2, 448, 15, 51, 23, 14}, new int[] {17, 815, 3, 532, 2, 42, 14, 14}, new int[] {17, 815, 3, 532, 17, 43, 15, 14}},
            new int[][] {new int[] {18, 901, 0, 180, 5, 150, 120, 15}, new int[] {18, 901, 0, 180, 1, 151, 121, 15}, new int[] {18, 901, 1, 338, 9, 69, 43, 13}, new int[] {18, 901, 1, 338, 4, 70, 44, 13}, new int[] {18, 901, 2, 504, 17, 50, 22, 14}, new int[] {18, 901, 2, 504, 1, 51, 23, 14}, new int[] {18, 901, 3, 588, 2, 42, 14, 14}, new int[] {18, 901, 3, 588, 19, 43, 15, 14}},
            new int[][] {new int[] {19, 991, 0, 196, 3, 141, 113, 14}, new int[] {19, 991, 0, 196, 4, 142, 114, 14}, new int[] {19, 991, 1, 364, 3, 70, 44, 13}, new int[] {19, 991, 1, 364, 11, 71, 45, 13}, new int[] {19, 991, 2, 546, 17, 47, 21, 13}, new int[] {19, 991, 2, 546, 4, 48, 22, 13}, new int[] {19, 991, 3, 650, 9, 39, 13, 13}, new int[] {19, 991, 3, 650, 16, 40, 14, 13}},
            new int[][] {new int[] {20, 1085, 0, 224, 3, 135, 107, 14}, new int[] {20, 1085, 0, 224, 5, 136, 108, 14}, new int[] {20, 1085, 1, 416, 3, 67, 41, 13}, new int[] {20, 1085, 1, 416, 13, 68, 42, 13}, new int[] {20, 1085, 2, 600, 15, 54, 24, 15}, new int[] {20, 1085, 2, 600, 5, 55, 25, 15}, new int[] {20, 1085, 3, 700, 15, 43, 15, 14}, new int[] {20, 1085, 3, 700, 10, 44, 16, 14}},
            new int[][] {new int[] {21, 1156, 0, 224, 4, 144, 116, 14}, new int[] {21, 1156, 0, 224, 4, 145, 117, 14}, new int[] {21, 1156, 1, 442, 17, 68, 42, 13}, new int[] {21, 1156, 2, 644, 17, 50, 22, 14}, new int[] {21, 1156, 2, 644, 6, 51, 23, 14}, new int[] {21, 1156, 3, 750, 19, 46, 16, 15}, new int[] {21, 1156, 3, 750, 6, 47, 17, 15}},
            new int[][] {new int[] {22, 1258, 0, 252, 2, 139, 111, 14}, new int[] {22, 1258, 0, 252, 7, 140, 112, 14}, new int[] {22, 1258, 1, 476, 17, 74, 46, 14}, new int[] {22, 1258, 2, 690, 7, 54, 24, 15}, new int[] {22, 1258, 2, 690, 16, 55, 25, 15}, new int[] {22, 1258, 3, 816, 34, 37, 13, 12}},
            new int[][] {new int[] {23, 1364, 0, 270, 4, 151, 121, 15}, new int[] {23, 1364, 0, 270, 5, 152, 122, 15}, new int[] {23, 1364, 1, 504, 4, 75, 47, 14}, new int[] {23, 1364, 1, 504, 14, 76, 48, 14}, new int[] {23, 1364, 2, 750, 11, 54, 24, 15}, new int[] {23, 1364, 2, 750, 14, 55, 25, 15}, new int[] {23, 1364, 3, 900, 16, 45, 15, 15}, new int[] {23, 1364, 3, 900, 14, 46, 16, 15}},
            new int[][] {new int[] {24, 1474, 0, 300, 6, 147, 117, 15}, new int[] {24, 1474, 0, 300, 4, 148, 118, 15}, new int[] {24, 1474, 1, 560, 6, 73, 45, 14}, new int[] {24, 1474, 1, 560, 14, 74, 46, 14}, new int[] {24, 1474, 2, 810, 11, 54, 24, 15}, new int[] {24, 1474, 2, 810, 16, 55, 25, 15}, new int[] {24, 1474, 3, 960, 30, 46, 16, 15}, new int[] {24, 1474, 3, 960, 2, 47, 17, 15}},
            new int[][] {new int[] {25, 1588, 0, 312, 8, 132, 106, 13}, new int[] {25, 1588, 0, 312, 4, 133, 107, 13}, new int[] {25, 1588, 1, 588, 8, 75, 47, 14}, new int[] {25, 1588, 1, 588, 13, 76, 48, 14}, new int[] {25, 1588, 2, 870, 7, 54, 24, 15}, new int[] {25, 1588, 2, 870, 22, 55, 25, 15}, new int[] {25, 1588, 3, 1050, 22, 45, 15, 15}, new int[] {25, 1588, 3, 1050, 13, 46, 16, 15}},
            new int[][] {new int[] {26, 1706, 0, 336, 10, 142, 114, 14}, new int[] {26, 1706, 0, 336, 2, 143, 115, 14}, new int[] {26, 1706, 1, 644, 19, 74, 46, 14}, new int[] {26, 1706, 1, 644, 4, 75, 47, 14}, new int[] {26, 1706, 2, 952, 28, 50, 22, 14}, new int[] {26, 1706, 2, 952, 6, 51, 23, 14}, new int[] {26, 1706, 3, 1110, 33, 46, 16, 15}, new int[] {26, 1706, 3, 1110, 4, 47, 17, 15}},
            new int[][] {new int[] {27, 1828, 0, 360, 8, 152, 122, 15}, new int[] {27, 1828, 0, 360, 4, 153, 123, 15}, new int[] {27, 1828, 1, 700, 22, 73, 45, 14}, new int[] {27, 1828, 1, 700, 3, 74, 46, 14}, new int[] {27, 1828, 2, 1020, 8, 53, 23, 15}, new int[] {27, 1828, 2, 1020, 26, 54, 24, 15}, new int[] {27, 1828, 3, 1200, 12, 45, 15, 15}, new int[] {27, 1828, 3, 1200, 28, 46, 16, 15}},
            new int[][] {new int[] {28, 1921, 0, 390, 3, 147, 117, 15}, new int[] {28, 1921, 0, 390, 10, 148, 118, 15}, new int[] {28, 1921, 1, 728, 3, 73, 45, 14}, new int[] {28, 1921, 1, 728, 23, 74, 46, 14}, new int[] {28, 1921, 2, 1050, 4, 54, 24, 15}, new int[] {28, 1921, 2, 1050, 31, 55, 25, 15}, new int[] {28, 1921, 3, 1260, 11, 45, 15, 15}, new int[] {28, 1921, 3, 1260, 31, 46, 16, 15}},
            new int[][] {new int[] {29, 2051, 0, 420, 7, 146, 116, 15}, new int[] {29, 2051, 0, 420, 7, 147, 117, 15}, new int[] {29, 2051, 1, 784, 21, 73, 45, 14}, new int[] {29, 2051, 1, 784, 7, 74, 46, 14}, new int[] {29, 2051, 2, 1140, 1, 53, 23, 15}, new int[] {29, 2051, 2, 1140, 37, 54, 24, 15}, new int[] {29, 2051, 3, 1350, 19, 45, 15, 15}, new int[] {29, 2051, 3, 1350, 26, 46, 16, 15}},
            new int[][] {new int[] {30, 2185, 0, 450, 5, 145, 115, 15}, new int[] {30, 2185, 0, 450, 10, 146, 116, 15}, new int[] {30, 2185, 1, 812, 19, 75, 47, 14}, new int[] {30, 2185, 1, 812, 10, 76, 48, 14}, new int[] {30, 2185, 2, 1200, 15, 54, 24, 15}, new int[] {30, 2185, 2, 1200, 25, 55, 25, 15}, new int[] {30, 2185, 3, 1440, 23, 45, 15, 15}, new int[] {30, 2185, 3, 1440, 25, 46, 16, 15}},
            new int[][] {new int[] {31, 2323, 0, 480, 13, 145, 115, 15}, new int[] {31, 2323, 0, 480, 3, 146, 116, 15}, new int[] {31, 2323, 1, 868, 2, 74, 46, 14}, new int[] {31, 2323, 1, 868, 29, 75, 47, 14}, new int[] {31, 2323, 2, 1290, 42, 54, 24, 15}, new int[] {31, 2323, 2, 1290, 1, 55, 25, 15}, new int[] {31, 2323, 3, 1530, 23, 45, 15, 15}, new int[] {31, 2323, 3, 1530, 28, 46, 16, 15}},
            new int[][] {new int[] {32, 2465, 0, 510, 17, 145, 115, 15}, new int[] {32, 2465, 1, 924, 10, 74, 46, 14}, new int[] {32, 2465, 1, 924, 23, 75, 47, 14}, new int[] {32, 2465, 2, 1350, 10, 54, 24, 15}, new int[] {32, 2465, 2, 1350, 35, 55, 25, 15}, new int[] {32, 2465, 3, 1620, 19, 45, 15, 15}, new int[] {32, 2465, 3, 1620, 35, 46, 16, 15}},
            new int[][] {new int[] {33, 2611, 0, 540, 17, 145, 115, 15}, new int[] {33, 2611, 0, 540, 1, 146, 116, 15}, new int[] {33, 2611, 1, 980, 14, 74, 46, 14}, new int[] {33, 2611, 1, 980, 21, 75, 47, 14}, new int[] {33, 2611, 2, 1440, 29, 54, 24, 15}, new int[] {33, 2611, 2, 1440, 19, 55, 25, 15}, new int[] {33, 2611, 3, 1710, 11, 45, 15, 15}, new int[] {33, 2611, 3, 1710, 46, 46, 16, 15}},
            new int[][] {new int[] {34, 2761, 0, 570, 13, 145, 115, 15}, new int[] {34, 2761, 0, 570, 6, 146, 116, 15}, new int[] {34, 2761, 1, 1036, 14, 74, 46, 14}, new int[] {34, 2761, 1, 1036, 23, 75, 47, 14}, new int[] {34, 2761, 2, 1530, 44, 54, 24, 15}, new int[] {34, 2761, 2, 1530, 7, 55, 25, 15}, new int[] {34, 2761, 3, 1800, 59, 46, 16, 15}, new int[] {34, 2761, 3, 1800, 1, 47, 17, 15}},
            new int[][] {new int[] {35, 2876, 0, 570, 12, 151, 121, 15}, new int[] {35, 2876, 0, 570, 7, 152, 122, 15}, new int[] {35, 2876, 1, 1064, 12, 75, 47, 14}, new int[] {35, 2876, 1, 1064, 26, 76, 48, 14}, new int[] {35, 2876, 2, 1590, 39, 54, 24, 15}, new int[] {35, 2876, 2, 1590, 14, 55, 25, 15}, new int[] {35, 2876, 3, 1890, 22, 45, 15, 15}, new int[] {35, 2876, 3, 1890, 41, 46, 16, 15}},
            new int[][] {new int[] {36, 3034, 0, 600, 6, 151, 121, 15}, new int[] {36, 3034, 0, 600, 14, 152, 122, 15}, new int[] {36, 3034, 1, 1120, 6, 75, 47, 14}, new int[] {36, 3034, 1, 1120, 34, 76, 48, 14}, new int[] {36, 3034, 2, 1680, 46, 54, 24, 15}, new int[] {36, 3034, 2, 1680, 10, 55, 25, 15}, new int[] {36, 3034, 3, 1980, 2, 45, 15, 15}, new int[] {36, 3034, 3, 1980, 64, 46, 16, 15}},
            new int[][] {new int[] {37, 3196, 0, 630, 17, 152, 122, 15}, new int[] {37, 3196, 0, 630, 4, 153, 123, 15}, new int[] {37, 3196, 1, 1204, 29, 74, 46, 14}, new int[] {37, 3196, 1, 1204, 14, 75, 47, 14}, new int[] {37, 3196, 2, 1770, 49, 54, 24, 15}, new int[] {37, 3196, 2, 1770, 10, 55, 25, 15}, new int[] {37, 3196, 3, 2100, 24, 45, 15, 15}, new int[] {37, 3196, 3, 2100, 46, 46, 16, 15}},
            new int[][] {new int[] {38, 3362, 0, 660, 4, 152, 122, 15}, new int[] {38, 3362, 0, 660, 18, 153, 123, 15}, new int[] {38, 3362, 1, 1260, 13, 74, 46, 14}, new int[] {38, 3362, 1, 1260, 32, 75, 47, 14}, new int[] {38, 3362, 2, 1860, 48, 54, 24, 15}, new int[] {38, 3362, 2, 1860, 14, 55, 25, 15}, new int[] {38, 3362, 3, 2220, 42, 45, 15, 15}, new int[] {38, 3362, 3, 2220, 32, 46, 16, 15}},
            new int[][] {new int[] {39, 3532, 0, 720, 20, 147, 117, 15}, new int[] {39, 3532, 0, 720, 4, 148, 118, 15}, new int[] {39, 3532, 1, 1316, 40, 75, 47, 14}, new int[] {39, 3532, 1, 1316, 7, 76, 48, 14}, new int[] {39, 3532, 2, 1950, 43, 54, 24, 15}, new int[] {39, 3532, 2, 1950, 22, 55, 25, 15}, new int[] {39, 3532, 3, 2310, 10, 45, 15, 15}, new int[] {39, 3532, 3, 2310, 67, 46, 16, 15}},
            new int[][] {new int[] {40, 3706, 0, 750, 19, 148, 118, 15}, new int[] {40, 3706, 0, 750, 6, 149, 119, 15}, new int[] {40, 3706, 1, 1372, 18, 75, 47, 14}, new int[] {40, 3706, 1, 1372, 31, 76, 48, 14}, new int[] {40, 3706, 2, 2040, 34, 54, 24, 15}, new int[] {40, 3706, 2, 2040, 34, 55, 25, 15}, new int[] {40, 3706, 3, 2430, 20, 45, 15, 15}, new int[] {40, 3706, 3, 2430, 61, 46, 16, 15}}
        };

        /// <summary>
        /// Fixed name of the symbology.
        /// </summary>
        public string getName() {
            return "QRCode";
        }


        public QRCode() {
        }

        /// <summary>
        /// Index 0 to 3 (the CorrectionLevel constants); selects the capacity row during the
        /// version search, the block rows in CreateCodewords, and is also passed on to the matrix.
        /// </summary>
        [Description("Error correction level")]
        [Category("Format")]
        public int ErrorCorrectionLevel {
            get { return correctionLevel; }
            set { correctionLevel = value; }
        }

        /// <summary>
        /// Starting point of the version search; values below 1 are raised to 1. Without
        /// AutoConfigurate it is used as is and must not exceed 40, since it indexes the 40-row
        /// tables.
        /// </summary>
        [Description("Version")]
        [Category("Format")]
        public int PreferredVersion {
            get { return preferredVersion; }
            set { preferredVersion = value; }
        }

        /// <summary>
        /// Text to encode; not used as data when BinaryCode is set. With ProcessTilde off, a null
        /// value makes painting draw nothing.
        /// </summary>
        [Description("Value to encode")]
        [Category("Data")]
        public string Code {
            get { return code; }
            set { code = value; }
        }

        /// <summary>
        /// Character codes encoded directly, taking precedence over Code; they go through the same
        /// mode tests, so 0 to 255 suit byte mode and the two IsKanji ranges suit kanji mode.
        /// </summary>
        [Description("Value to encode")]
        [Category("Data")]
        public int[] BinaryCode {
            get { return codeBinary; }
            set { codeBinary = value; }
        }

        /// <summary>
        /// -1 for none; otherwise AddEci writes it after an 8-, 16- or 24-bit designator chosen by
        /// its size.
        /// </summary>
        [Description("Extended Channel Interpretation")]
        [Category("Format")]
        public int ECI {
            get { return eci; }
            set { eci = value; }
        }

        /// <summary>
        /// With the default margin 30, module size 4 and a version 1 symbol of 21 modules,
        /// CreateImage returns an image 30 + 84 + 30 = 144 pixels square.
        /// </summary>
        [Description("Margin of the barcode (also know as quite zone)")]
        [Category("Appearance")]
        public int QRCodeMargin {
            get { return margin; }
            set { margin = value; }
        }

        /// <summary>
        /// One of the Encoding constants. A fixed mode encodes the data as a single segment;
        /// numeric, alphanumeric and kanji segments stop at the first character that does not fit
        /// that mode.
        /// </summary>
        [Description("Encoding of the barcode")]
        [Category("Format")]
        public int Encoding {
            get { return encoding; }
            set { encoding = value; }
        }

        [Description("Background color of the barcode")]
        [Category("Appearance")]
        public Color BarBackColor {
            get { return barBackColor; }
            set { barBackColor = value; }
        }

        [Description("Color of the modules (bars)")]
        [Category("Appearance")]
        public Color BarForeColor {
            get { return barForeColor; }
            set { barForeColor = value; }
        }

        [Description("size (width) of the bars (module)")]
        [Category("Appearance")]
        public int ModuleSize {
            get { return moduleSize; }
            set { moduleSize = value; }
        }

        [Description("if true (default) the tilde character (~) will be processed")]
        [Category("Format")]
        public bool ProcessTilde {
            get { return processTilde; }
            set { processTilde = value; }
        }

        [Description("Redraw symbol. Set this property to true if you change any property of the barcode and you want to rebuild it.")]
        [Category("Format")]
        public bool Redraw {
            get { return redraw; }
            set { redraw = value; }
        }

        [Description("FNC1 mode (FNC1_MODE_NO, FNC1_MODE_FIRST or FNC1_MODE_SECOND)")]
        [Category("Format")]
        public int Fnc1Mode {
            get { return fnc1Mode; }
            set { fnc1Mode = value; }
        }

        /// <summary>
        /// Written as 8 bits right after mode indicator 9 when Fnc1Mode is 2; not used otherwise.
        /// </summary>
        [Description("Application indicator if Fnc1Mode is FNC1_MODE_SECOND")]
        [Category("Format")]
        public byte ApplicationIndicator {
            get { return applicationIndicator; }
            set { applicationIndicator = value; }
        }

        [Description("Allow automatic selection of a larger configuration (than the preferred) if code is too large.")]
        [Category("Format")]
        public bool AutoConfigurate {
            get { return autoConfigurate; }
            set { autoConfigurate = value; }
        }

        [Description("Activate structured append.")]
        [Category("Format")]
        public bool StructuredAppend {
            get { return structuredAppend; }
            set { structuredAppend = value; }
        }

        [Description("Number of symbols in structured append (value 1 to 16).")]
        [Category("Format")]
        public int StructuredAppendCounter {
            get { return structuredAppendCounter; }
            set { structuredAppendCounter = value; }
        }

        [Description("Current symbol in structured append (value 1 to 16).")]
        [Category("Format")]
        public int StructuredAppendIndex {
            get { return structuredAppendIndex; }
            set { structuredAppendIndex = value; }
        }

        public Size Size {
            get { return size; }
            set { size = value; }
        }

        /// <summary>
        /// Right edge in pixels of the last symbol drawn, left margin included; CreateImage uses it
        /// to crop.
        /// </summary>
        public int GetCurrentX() {
            return currentX;
        }

        /// <summary>
        /// Bottom edge in pixels of the last symbol drawn, top margin included.
        /// </summary>
        public int GetCurrentY() {
            return currentY;
        }

        /// <summary>
        /// Wraps an error code and message in the application exception type, leaving every other
        /// constructor argument at its default.
        /// </summary>
        private static DraritixSystemException CreateException(GlobalState owner, ExecutionOptions executionOptions, string errorCode, string message) {
            return new DraritixSystemException(owner, executionOptions, errorCode, message, default(string), default(string), default(string), default(Exception), false, default(Guid?), false, default(string), default(string), default(string), default(string), default(string), default(string), default(string), default(string), default(string));
        }

        /// <summary>
        /// Turns the encoded bit stream into the final codeword sequence for a version (1 to 40)
        /// and level (0 to 3). It adds a terminator and byte padding within the remaining capacity,
        /// reads whole bytes, fills unused data codewords with alternating pad values, splits the
        /// data into the level's blocks, computes each block's error correction with
        /// ReedSolomonEncoder, and writes all data codewords interleaved, followed by all error
        /// correction codewords interleaved.
        /// </summary>
        internal int[] CreateCodewords(GlobalState owner, ExecutionOptions executionOptions, QRCodeBitBuffer bits, int version, int level) {
            int[] capacity = capacityTable[version - 1][level];
            // Negative when the stream already overflows; clamped to zero so no terminator or
            // padding is added and the codeword check below catches the overflow.
            int remainingBits = capacity[CapacityDataBitsIndex] - bits.GetLength();
            if (remainingBits < 0) {
                remainingBits = 0;
            }

            // Terminator of at most four zero bits.
            int terminatorBits = remainingBits < 4 ? remainingBits : 4;
            bits.Append(0, terminatorBits);
            remainingBits -= terminatorBits;

            // Pad to a whole byte.
            int paddingBits = 0;
            if (bits.GetLength() % 8 != 0) {
                paddingBits = 8 - bits.GetLength() % 8;
            }
            // Only takes effect after an overflow; capacities are whole bytes, so otherwise the
            // remaining bits always cover the padding.
            if (remainingBits < paddingBits) {
                paddingBits = remainingBits;
            }
            bits.Append(0, paddingBits);

            int dataCodewordCount = capacity[CapacityDataCodewordsIndex];
            int[] dataCodewords = new int[dataCodewordCount];
            int usedCodewords = bits.GetLength() / 8;
            // Throws when the stream is longer than this version and level hold; with
            // AutoConfigurate off, data that is too long fails here.
            if (dataCodewordCount < usedCodewords) {
                throw CreateException(owner, executionOptions, "itgenbar003", "Too many codewords (" + usedCodewords.ToString() + ") for version " + version.ToString() + ".");
            }

            for (int index = 0; index < usedCodewords; index++) {
                dataCodewords[index] = bits.Read(8);
            }

            // Unused data codewords alternate 236 and 17, starting with 236; with 6 of 16 used,
            // positions 6 to 15 get 236, 17, 236 and so on.
            int padCodeword = 236;
            for (int index = usedCodewords; index < dataCodewordCount; index++) {
                dataCodewords[index] = padCodeword;
                padCodeword = padCodeword == 236 ? 17 : 236;
            }

            int dataPosition = 0;
            int totalCodewords = 0;
            CodewordBlockList dataBlocks = new CodewordBlockList();
            CodewordBlockList errorCorrectionBlocks = new CodewordBlockList();

            // Only rows of this level count, and a level may have two rows with different block
            // sizes, taken in table order. Example: version 5 level Q has 2 blocks of 15 data
            // codewords and 2 of 16, 62 in all, matching its capacity, each with 18 error
            // correction codewords.
            foreach (int[] block in blockTable[version - 1]) {
                if (block[BlockLevelIndex] != level) {
                    continue;
                }

                int blockDataCount = block[BlockDataCodewordsIndex];
                int errorCorrectionCount = block[BlockTotalCodewordsIndex] - blockDataCount;

                for (int blockNumber = 0; blockNumber < block[BlockCountIndex]; blockNumber++) {
                    // One slot larger than the block; the encoder gets the data and error
                    // correction counts, and the error correction codewords are then read from the
                    // positions right after the data.
                    int[] blockCodewords = new int[block[BlockTotalCodewordsIndex] + 1];
                    for (int index = 0; index < blockDataCount; index++) {
                        blockCodewords[index] = dataCodewords[dataPosition++];
                    }

                    ReedSolomonEncoder encoder = new ReedSolomonEncoder();
                    encoder.Encode(blockCodewords, blockDataCount, errorCorrectionCount);

                    int[] dataPart = new int[blockDataCount];
                    Array.Copy(blockCodewords, 0, dataPart, 0, blockDataCount);
                    dataBlocks.Add(dataPart);
                    totalCodewords += dataPart.Length;

                    int[] errorCorrectionPart = new int[errorCorrectionCount];
                    Array.Copy(blockCodewords, blockDataCount, errorCorrectionPart, 0, errorCorrectionCount);
                    errorCorrectionBlocks.Add(errorCorrectionPart);
                    totalCodewords += errorCorrectionPart.Length;
                }
            }

            // totalCodewords sums every block's data and error correction lengths, so the two
            // interleaving passes fill the array exactly.
            int[] result = new int[totalCodewords];
            // Data codewords of all blocks come first; error correction codewords continue from
            // the returned position.
            int resultPosition = Interleave(dataBlocks, result, 0);
            Interleave(errorCorrectionBlocks, result, resultPosition);
            return result;
        }

        /// <summary>
        /// Writes codewords column by column: the first codeword of every block, then the second,
        /// and so on, skipping blocks that are already exhausted, and returns the next free index.
        /// With blocks of 15 and 16 codewords, the first 30 entries alternate between the two and
        /// the 31st is the last codeword of the longer block.
        /// </summary>
        private static int Interleave(CodewordBlockList blocks, int[] target, int position) {
            int column = 0;
            bool added = true;
            // Ends after the first column to which no block contributes.
            while (added) {
                added = false;
                for (int blockIndex = 0; blockIndex < blocks.Count; blockIndex++) {
                    int[] block = blocks[blockIndex];
                    if (column < block.Length) {
                        target[position++] = block[column];
                        added = true;
                    }
                }
                column++;
            }
            return position;
        }

        /// <summary>
        /// Writes an ECI segment when eci is above -1: mode 7 in 4 bits, then the number with a
        /// length prefix. Up to 127 the prefix is 0 plus 7 bits, up to 16383 it is 10 plus 14 bits,
        /// and above that 110 plus 21 bits. Example: eci 26 becomes 0111, 0, 0011010, 12 bits in
        /// all.
        /// </summary>
        internal void AddEci(QRCodeBitBuffer bits) {
            if (eci > -1) {
                bits.Append(ModeEci, 4);
                if (eci <= 127) {
                    bits.Append(0, 1);
                    bits.Append(eci, 7);
                    return;
                }
                if (eci <= 16383) {
                    bits.Append(2, 2);
                    bits.Append(eci, 14);
                    return;
                }
                bits.Append(6, 3);
                bits.Append(eci, 21);
            }
        }

        /// <summary>
        /// Writes the structured append header when enabled: mode 3, the index and count each
        /// stored minus one in 4 bits, and a parity byte over the data. BuildMatrix writes it
        /// before the ECI and FNC1 headers.
        /// </summary>
        internal void AddStructuredAppend(QRCodeBitBuffer bits, int[] data) {
            if (structuredAppend) {
                bits.Append(3, 4);
                bits.Append(structuredAppendIndex - 1, 4);
                bits.Append(structuredAppendCounter - 1, 4);

                // Parity is the XOR of every value's low byte, plus the high byte for values in
                // the kanji ranges; data "AB" gives 65 XOR 66 = 3. Other values above 255
                // contribute only their low byte.
                int parity = 0;
                for (int index = 0; index < data.GetLength(0); index++) {
                    if (IsKanji(data[index])) {
                        parity ^= (data[index] >> 8) & 255;
                        parity ^= data[index] & 255;
                    } else {
                        parity ^= data[index] & 255;
                    }
                }
                bits.Append(parity, 8);
            }
        }

        // Column 0 holds the highest version of the range; columns 1 to 4 the count bits for numeric, alphanumeric, byte and kanji.
        private int GetCharacterCountBits(int version, int column) {
            // Rows cover versions 1 to 9, 10 to 26 and 27 to 40; byte mode (column 3) needs 8
            // count bits up to version 9 and 16 bits from version 10 on.
            int[][] countBits = new int[][] {
                new int[] {9, 10, 9, 8, 8},
                new int[] {26, 12, 11, 16, 10},
                new int[] {40, 14, 13, 16, 12}
            };
            if (version <= 9) {
                return countBits[0][column];
            }
            if (version <= 26) {
                return countBits[1][column];
            }
            return countBits[2][column];
        }

        private bool IsNumeric(int value) {
            return value >= '0' && value <= '9';
        }

        /// <summary>
        /// Accepts two code ranges, 33088 to 40956 and 57408 to 60351; EncodeKanji maps both to
        /// 13-bit values and AddStructuredAppend XORs both bytes of such values.
        /// </summary>
        private bool IsKanji(int value) {
            return (value >= 33088 && value <= 40956) || (value >= 57408 && value <= 60351);
        }

        /// <summary>
        /// Any value from 0 to 255 counts, so every numeric and alphanumeric character is also byte
        /// data.
        /// </summary>
        private bool IsByte(int value) {
            return value >= 0 && value <= 255;
        }

        /// <summary>
        /// The 45 characters of alphanumeric mode; lowercase letters are not among them and go to
        /// byte mode in EncodeAuto.
        /// </summary>
        private bool IsAlphanumeric(int value) {
            if (value >= 'A' && value <= 'Z') {
                return true;
            }
            if (value >= '0' && value <= '9') {
                return true;
            }
            switch (value) {
                case ' ':
                case '$':
                case '%':
                case '*':
                case '+':
                case '-':
                case '.':
                case '/':
                case ':':
                    return true;
                default:
                    return false;
            }
        }

        // Returns the first value within the look-ahead window that does not fit the mode, -1 when all fit and -2 when the data ends first.
        private int FindNonMatching(int[] lengths, string mode, int version, int[] data, int start) {
            // The window takes lengths[0] below version 9, lengths[2] above 26 and lengths[1]
            // otherwise, so version 9 uses the middle entry. Modes B, K, A and N test byte, kanji,
            // alphanumeric and numeric; EB also rejects alphanumerics and EA also rejects digits.
            // Example: mode N, window 4, data "12A4" from 0 returns 'A' (65); data "123" returns
            // -2.
            int length;
            if (version < 9) {
                length = lengths[0];
            } else if (version > 26) {
                length = lengths[2];
            } else {
                length = lengths[1];
            }

            // Reaching the end of data before the window is full gives -2 even when every value
            // seen matched.
            for (int position = start; position < start + length; position++) {
                if (position >= data.GetLength(0)) {
                    return -2;
                }
                int value = data[position];
                if (mode.Equals("B") && !IsByte(value)) {
                    return value;
                }
                if (mode.Equals("EB") && (!IsByte(value) || IsAlphanumeric(value))) {
                    return value;
                }
                if (mode.Equals("K") && !IsKanji(value)) {
                    return value;
                }
                if (mode.Equals("A") && !IsAlphanumeric(value)) {
                    return value;
                }
                if (mode.Equals("EA") && (!IsAlphanumeric(value) || IsNumeric(value))) {
                    return value;
                }
                if (mode.Equals("N") && !IsNumeric(value)) {
                    return value;
                }
            }
            return -1;
        }

        /// <summary>
        /// True when FindNonMatching returned an actual character rather than -1 (all matched) or
        /// -2 (data ended first).
        /// </summary>
        private static bool IsFound(int value) {
            return value != -1 && value != -2;
        }

        /// <summary>
        /// Encodes data as a sequence of mode segments. The first loop decides a mode for each
        /// position, using FindNonMatching look-ahead windows to judge whether a switch is worth
        /// it; the second loop cuts the mode array into runs with CountRun and hands each run to
        /// its Encode method. Window sizes depend on version, so the same data can split
        /// differently at different versions.
        /// </summary>
        internal void EncodeAuto(int[] data, int version, QRCodeBitBuffer bits) {
            int mode = EncodingAuto;
            int found;
            int position = 0;
            int[] modes = new int[data.GetLength(0)];

            while (position < data.GetLength(0)) {
                // Undecided at the start and after each kanji; the four tests below are mutually
                // exclusive, so exactly one sets the mode.
                if (mode == EncodingAuto) {
                    int current = data[position];
                    if (IsKanji(current)) {
                        mode = ENC_KANJI;
                    }
                    if (!IsKanji(current) && !IsAlphanumeric(current)) {
                        mode = EncodingByte;
                    }
                    if (IsAlphanumeric(current) && !IsNumeric(current)) {
                        // A letter or symbol starts alphanumeric unless the 6 to 8 character
                        // window meets a value from 0 to 255 that ends it, such as a lowercase
                        // letter or a digit, which selects byte mode; a kanji or the end of data
                        // keeps alphanumeric.
                        found = FindNonMatching(new int[] {6, 7, 8}, "EA", version, data, position);
                        mode = IsFound(found) && IsByte(found) ? EncodingByte : EncodingAlpha;
                    }
                    if (IsNumeric(current)) {
                        // A digit first looks 4 or 5 ahead: a character that is byte but not
                        // alphanumeric selects byte mode. Otherwise a 6 to 8 window picks
                        // alphanumeric if it finds a letter or symbol, and numeric if not. At
                        // version 1, "12345678" finds no mismatch in either window and is numeric;
                        // "12ab" finds 'a' and becomes byte.
                        found = FindNonMatching(new int[] {4, 4, 5}, "N", version, data, position);
                        if (IsFound(found) && IsByte(found) && !IsAlphanumeric(found)) {
                            mode = EncodingByte;
                        } else {
                            found = FindNonMatching(new int[] {6, 7, 8}, "N", version, data, position);
                            mode = IsFound(found) && IsAlphanumeric(found) ? EncodingAlpha : EncodingNumeric;
                        }
                    }
                }

                // Kanji is decided one character at a time; going back to the undecided state
                // makes the next character be judged afresh.
                if (mode == ENC_KANJI) {
                    modes[position++] = ENC_KANJI;
                    mode = EncodingAuto;
                } else if (mode == EncodingByte) {
                    // Leaving byte mode needs a full window of digits (6, 8 or 9) or of non-digit
                    // alphanumerics (11, 15 or 16); a window that reaches the end of data gives -2
                    // and keeps byte mode. Both window tests cannot pass together, since EA
                    // rejects the digits N requires.
                    modes[position++] = EncodingByte;
                    if (position < data.GetLength(0)) {
                        if (IsKanji(data[position])) {
                            mode = ENC_KANJI;
                        }
                        if (FindNonMatching(new int[] {6, 8, 9}, "N", version, data, position) == -1) {
                            mode = EncodingNumeric;
                        }
                        if (FindNonMatching(new int[] {11, 15, 16}, "EA", version, data, position) == -1) {
                            mode = EncodingAlpha;
                        }
                    }
                } else if (mode == EncodingAlpha) {
                    // Alphanumeric continues until a kanji or byte-only character appears, or a
                    // full window of 13, 15 or 17 digits makes numeric worthwhile.
                    modes[position++] = EncodingAlpha;
                    if (position < data.GetLength(0)) {
                        if (IsKanji(data[position])) {
                            mode = ENC_KANJI;
                        }
                        if (!IsKanji(data[position]) && !IsAlphanumeric(data[position])) {
                            mode = EncodingByte;
                        }
                        if (FindNonMatching(new int[] {13, 15, 17}, "N", version, data, position) == -1) {
                            mode = EncodingNumeric;
                        }
                    }
                } else if (mode == EncodingNumeric) {
                    // Numeric continues through digits and switches on the first non-digit, to
                    // kanji, byte or alphanumeric depending on that character.
                    modes[position++] = EncodingNumeric;
                    if (position < data.GetLength(0)) {
                        if (IsKanji(data[position])) {
                            mode = ENC_KANJI;
                        }
                        if (!IsKanji(data[position]) && !IsAlphanumeric(data[position])) {
                            mode = EncodingByte;
                        }
                        if (IsAlphanumeric(data[position]) && !IsNumeric(data[position])) {
                            mode = EncodingAlpha;
                        }
                    }
                }
            }

            // Every position now has a mode; each Encode call returns the position after the
            // characters it wrote, so the loop advances run by run.
            position = 0;
            while (position < data.GetLength(0)) {
                switch (modes[position]) {
                    case ENC_KANJI:
                        position = EncodeKanji(data, position, CountRun(position, modes, ENC_KANJI), version, bits);
                        break;
                    case EncodingByte:
                        position = EncodeByte(data, position, CountRun(position, modes, EncodingByte), version, bits);
                        break;
                    case EncodingAlpha:
                        position = EncodeAlphanumeric(data, position, CountRun(position, modes, EncodingAlpha), version, bits);
                        break;
                    case EncodingNumeric:
                        position = EncodeNumeric(data, position, CountRun(position, modes, EncodingNumeric), version, bits);
                        break;
                }
            }
        }

        /// <summary>
        /// Length of the run of the given mode beginning at start; zero when the mode at start
        /// differs.
        /// </summary>
        private int CountRun(int start, int[] modes, int mode) {
            int position = start;
            while (position < modes.GetLength(0) && modes[position] == mode) {
                position++;
            }
            return position - start;
        }

        /// <summary>
        /// Writes a numeric segment for up to count digits from start, stopping early at a
        /// non-digit, and returns the position where it stopped. Digits go in groups of three (10
        /// bits), with a last group of two (7 bits) or one (4 bits). At version 1, "12345" gives a
        /// 4-bit header, count 5 in 10 bits, 123 in 10 bits and 45 in 7 bits, 31 bits in all.
        /// </summary>
        internal int EncodeNumeric(int[] data, int start, int count, int version, QRCodeBitBuffer bits) {
            int position;
            string digits = "";
            for (position = start; position < count + start; position++) {
                if (!IsNumeric(data[position])) {
                    break;
                }
                digits += ((char)data[position]).ToString();
            }

            bits.Append(ModeNumeric, 4);
            // The count field is 10, 12 or 14 bits wide depending on version.
            bits.Append(digits.Length, GetCharacterCountBits(version, 1));

            for (int index = 0; index < digits.Length; index += 3) {
                // Groups are cut from the left, so "1234" becomes 123 and then 4.
                string group = digits.Substring(index, Math.Min(3, digits.Length - index));
                int value = Convert.ToInt32(group);
                if (group.Length == 3) {
                    bits.Append(value, 10);
                }
                if (group.Length == 2) {
                    bits.Append(value, 7);
                }
                if (group.Length == 1) {
                    bits.Append(value, 4);
                }
            }
            return position;
        }

        /// <summary>
        /// Returns the table value of the character, or -1 when it is not in the table.
        /// </summary>
        private int GetAlphanumericValue(char character) {
            string text = character.ToString();
            for (int index = 0; index < alphanumericTable.GetLength(0); index++) {
                if (alphanumericTable[index][0].Equals(text)) {
                    return Convert.ToInt32(alphanumericTable[index][1]);
                }
            }
            return -1;
        }

        /// <summary>
        /// Writes an alphanumeric segment for up to count characters, stopping early at the first
        /// character IsAlphanumeric rejects, and returns that position. Pairs are packed as the
        /// first value times 45 plus the second in 11 bits, a trailing single character in 6 bits;
        /// "AC" gives 10 × 45 + 12 = 462.
        /// </summary>
        internal int EncodeAlphanumeric(int[] data, int start, int count, int version, QRCodeBitBuffer bits) {
            int position;
            string characters = "";
            for (position = start; position < count + start; position++) {
                if (!IsAlphanumeric(data[position])) {
                    break;
                }
                characters += ((char)data[position]).ToString();
            }

            bits.Append(ModeAlphanumeric, 4);
            // The count field is 9, 11 or 13 bits wide depending on version.
            bits.Append(characters.Length, GetCharacterCountBits(version, 2));

            for (int index = 0; index < characters.Length; index += 2) {
                if (index + 1 < characters.Length) {
                    bits.Append(GetAlphanumericValue(characters[index]) * 45 + GetAlphanumericValue(characters[index + 1]), 11);
                } else {
                    bits.Append(GetAlphanumericValue(characters[index]), 6);
                }
            }
            return position;
        }

        /// <summary>
        /// Writes count values as 8-bit codewords after a byte mode header, with no test of the
        /// values, and returns start + count. The count field is 8 bits up to version 9 and 16 bits
        /// above.
        /// </summary>
        internal int EncodeByte(int[] data, int start, int count, int version, QRCodeBitBuffer bits) {
            bits.Append(ModeByte, 4);
            bits.Append(count, GetCharacterCountBits(version, 3));
            for (int position = start; position < start + count; position++) {
                bits.Append(data[position], 8);
            }
            return start + count;
        }

        /// <summary>
        /// Writes a kanji segment for up to count characters, stopping at the first value outside
        /// the kanji ranges. Each character becomes 13 bits: its offset from the range base, high
        /// byte times 192 plus low byte. Example: 57408 has offset 57408 − 49472 = 7936, high byte
        /// 31 and low byte 0, giving 31 × 192 = 5952.
        /// </summary>
        internal int EncodeKanji(int[] data, int start, int count, int version, QRCodeBitBuffer bits) {
            int[] characters = new int[count];
            int characterCount = 0;
            int position;
            for (position = start; position < count + start; position++) {
                if (!IsKanji(data[position])) {
                    break;
                }
                characters[characterCount++] = data[position];
            }

            bits.Append(ModeKanji, 4);
            bits.Append(characterCount, GetCharacterCountBits(version, 4));

            // Walks the whole array, but slots past characterCount stay zero, lie outside both
            // ranges and add no bits, so only counted characters are written.
            for (int index = 0; index < characters.Length; index++) {
                int character = characters[index];
                if (character >= 33088 && character <= 40956) {
                    int offset = character - 33088;
                    bits.Append((offset / 256) * 192 + offset % 256, 13);
                }
                if (character >= 57408 && character <= 60351) {
                    int offset = character - 49472;
                    bits.Append((offset / 256) * 192 + offset % 256, 13);
                }
            }
            return position;
        }

        /// <summary>
        /// Draws one bar of width w at currentX, filled only when black, and advances currentX
        /// either way so consecutive calls lay bars side by side.
        /// </summary>
        protected void addBarWithHeight(Graphics g, int w, bool black, int Y, int Height) {
            if (black) {
                g.FillRectangle(new SolidBrush(barForeColor), new RectangleF(currentX, Y, w, Height));
            }
            currentX += w;
        }

        /// <summary>
        /// Walks two parallel strings: patternBars gives each bar's width as a digit 1 to 8 in
        /// module units and patternColor marks dark bars with 'b'. Other width characters are
        /// skipped without moving currentX, and patternBars must be at least as long as
        /// patternColor. With module size 4, colors "bw" and bars "21" draw an 8-pixel dark bar and
        /// then leave 4 pixels blank.
        /// </summary>
        protected void paintCharWithHeight(Graphics g, string patternColor, string patternBars, int Y, int Height) {
            for (int position = 0; position < patternColor.Length; position++) {
                char bar = patternBars[position];
                if (bar >= '1' && bar <= '8') {
                    addBarWithHeight(g, moduleSize * (bar - '0'), patternColor[position] == 'b', Y, Height);
                }
            }
        }

        /// <summary>
        /// Copies each char as its UTF-16 code value, so the mode tests see characters as numbers.
        /// </summary>
        private int[] ToCodes(char[] characters) {
            int[] codes = new int[characters.GetLength(0)];
            for (int index = 0; index < characters.GetLength(0); index++) {
                codes[index] = characters[index];
            }
            return codes;
        }

        /// <summary>
        /// Prepares the data, picks a version and builds the module matrix; returns false only when
        /// the text to encode is null. Each attempt rebuilds the whole bit stream from the headers
        /// on, because the count field widths the segment encoders use change with version. Once a
        /// version is fixed, the stream becomes codewords placed into a new QRCodeMatrix.
        /// </summary>
        private bool BuildMatrix(GlobalState owner, ExecutionOptions executionOptions) {
            string text = code;
            controlChars = null;
            if (processTilde) {
                text = ProcessTildeSequences(text);
            }
            if (text == null) {
                return false;
            }

            int[] data = codeBinary;
            if (data == null) {
                data = ToCodes(text.ToCharArray());
            }

            // The search only moves upward, so a preferred version larger than needed is kept.
            selectedVersion = preferredVersion;
            if (selectedVersion < 1) {
                selectedVersion = 1;
            }

            QRCodeBitBuffer bits = null;
            bool versionFound = false;
            while (!versionFound) {
                bits = new QRCodeBitBuffer();
                // Header order is structured append, ECI, FNC1, then the data segments.
                AddStructuredAppend(bits, data);
                AddEci(bits);
                if (fnc1Mode == Fnc1ModeFirst) {
                    bits.Append(ModeFnc1First, 4);
                }
                if (fnc1Mode == Fnc1ModeSecond) {
                    bits.Append(ModeFnc1Second, 4);
                    bits.Append(applicationIndicator, 8);
                }

                switch (encoding) {
                    case EncodingAuto:
                        EncodeAuto(data, selectedVersion, bits);
                        break;
                    case EncodingNumeric:
                        EncodeNumeric(data, 0, data.GetLength(0), selectedVersion, bits);
                        break;
                    case EncodingAlpha:
                        EncodeAlphanumeric(data, 0, data.GetLength(0), selectedVersion, bits);
                        break;
                    case EncodingByte:
                        EncodeByte(data, 0, data.GetLength(0), selectedVersion, bits);
                        break;
                    case ENC_KANJI:
                        EncodeKanji(data, 0, data.GetLength(0), selectedVersion, bits);
                        break;
                }

                // Needed codewords round the bit length up to whole bytes. Example at level L from
                // version 1: if the data needs about 300 codewords, versions 1 to 9 hold at most
                // 232, so the search stops at 9, the data is encoded again for version 10, and
                // version 11 (324) is chosen because version 10 holds only 274.
                if (autoConfigurate) {
                    double neededCodewords = Math.Ceiling(bits.GetLength() / 8d);
                    for (int version = selectedVersion; version <= 40; version++) {
                        if (capacityTable[version - 1][correctionLevel][CapacityDataCodewordsIndex] >= neededCodewords) {
                            selectedVersion = capacityTable[version - 1][correctionLevel][CapacityVersionIndex];
                            versionFound = true;
                            break;
                        }
                        // The character count bits change after versions 9 and 26, so encode again.
                        if (version == 9 || version == 26) {
                            break;
                        }
                    }
                } else {
                    versionFound = true;
                }

                // Jumps to the first version of the next count-width range; past 26 there is no
                // wider range left, so a failure there throws.
                if (!versionFound) {
                    if (selectedVersion <= 9) {
                        selectedVersion = 10;
                    } else if (selectedVersion <= 26) {
                        selectedVersion = 27;
                    } else {
                        throw CreateException(owner, executionOptions, "itgenbar004", "Could not find any version to encode " + Math.Ceiling(bits.GetLength() / 8d).ToString() + " codewords.");
                    }
                }
            }

            // With AutoConfigurate off, selectedVersion is the preferred one, and an overflow
            // shows up here as the exception from CreateCodewords.
            int[] codewords = CreateCodewords(owner, executionOptions, bits, selectedVersion, correctionLevel);
            // Width and height both come from column 1 of the version table, the modules per side:
            // 21 for version 1, growing by 4 per version to 177 for version 40.
            matrix = new QRCodeMatrix(owner, executionOptions, versionTable[selectedVersion - 1][1], versionTable[selectedVersion - 1][1], selectedVersion);
            matrix.PlaceCodewords(owner, executionOptions, codewords);
            matrix.ApplyErrorCorrectionLevel(owner, executionOptions, ErrorCorrectionLevel);
            return true;
        }

        /// <summary>
        /// Rebuilds the matrix on every call, clears the surface with the background color and
        /// fills a square of moduleSize pixels for each dark module, shifted by margin. It then
        /// records the symbol's right and bottom edge; when building returns false nothing is drawn
        /// and those edges keep their earlier values.
        /// </summary>
        public void PaintBarcode(GlobalState owner, ExecutionOptions executionOptions, Graphics g) {
            if (!BuildMatrix(owner, executionOptions)) {
                return;
            }

            g.Clear(barBackColor);
            for (int column = 0; column < matrix.GetWidth(); column++) {
                for (int row = 0; row < matrix.GetHeight(); row++) {
                    int x = column * moduleSize;
                    int y = row * moduleSize;
                    // Column runs along x and row along y, and GetModule takes them in that order.
                    if (matrix.IsDark(matrix.GetModule(owner, executionOptions, column, row))) {
                        g.FillRectangle(new SolidBrush(barForeColor), margin + x, margin + y, moduleSize, moduleSize);
                    }
                }
            }
            // Example: 21 modules, module size 4 and margin 30 give 30 + 84 = 114 for both edges.
            currentX = margin + matrix.GetWidth() * moduleSize;
            currentY = margin + matrix.GetHeight() * moduleSize;
        }

        /// <summary>
        /// Expands tilde escapes: "~~" gives one tilde, "~d" with three decimal digits gives the
        /// character of that value capped at 255, and "~e" with six digits gives a placeholder "0"
        /// whose result position records the number in controlChars. Digits that fail to parse
        /// become 0 after the error message is written to the console. A tilde followed by any
        /// other character, or by an escape without enough characters after it, is dropped and the
        /// next character is copied as usual.
        /// </summary>
        private string ProcessTildeSequences(string text) {
            // Sized to the input; every escape makes the result shorter than the input, so result
            // positions are valid indexes.
            controlChars = new int[text.Length];
            for (int index = 0; index < controlChars.Length; index++) {
                controlChars[index] = NoControlChar;
            }

            int length = text.Length;
            string result = "";
            for (int position = 0; position < length; position++) {
                int current = text[position];
                if (current == '~') {
                    if (position < length - 1) {
                        char next = text[position + 1];
                        if (next == '~') {
                            result += "~";
                            position++;
                        } else {
                            // Requires at least eight characters after the tilde, one more than
                            // the escape uses; position then skips the tilde, the letter and the
                            // six digits. Example: "~e000026X" yields "0X" with controlChars[0] =
                            // 26.
                            if ((next == 'e' || next == 'E') && position < length - 8) {
                                string digits = text.Substring(position + 2, 6);
                                int eciValue;
                                try {
                                    eciValue = Convert.ToInt32(digits);
                                } catch (Exception ex) {
                                    Console.WriteLine(ex.Message);
                                    eciValue = 0;
                                }
                                position += 7;
                                result += "0";
                                controlChars[result.Length - 1] = eciValue;
                                continue;
                            }
                            // Requires at least four characters after the tilde; "~d065" becomes
                            // "A", and "~d300" is capped to 255.
                            if ((next == 'd' || next == 'D') && position < length - 4) {
                                string digits = text.Substring(position + 2, 3);
                                int characterValue;
                                try {
                                    characterValue = Convert.ToInt32(digits);
                                } catch (Exception ex) {
                                    characterValue = 0;
                                    Console.WriteLine(ex.Message);
                                }
                                if (characterValue > 255) {
                                    characterValue = 255;
                                }
                                result += ((char)characterValue).ToString();
                                position += 4;
                            }
                        }
                    }
                } else {
                    result += ((char)current).ToString();
                }
            }
            return result;
        }

        /// <summary>
        /// Renders the symbol into a new cropped image and writes it to the file in the given
        /// format.
        /// </summary>
        internal void SaveImage(GlobalState owner, ExecutionOptions executionOptions, string fileName, ImageFormat format) {
            CreateImage(owner, executionOptions).Save(fileName, format);
        }

        /// <summary>
        /// Paints into a bitmap of Size, then returns a copy cropped to the symbol plus one margin
        /// on the right and bottom, using the edges PaintBarcode recorded; the full bitmap is
        /// disposed when the using block ends. The crop must lie inside Size, so a large symbol
        /// needs a larger Size.
        /// </summary>
        public Image CreateImage(GlobalState owner, ExecutionOptions executionOptions) {
            using (Bitmap bitmap = new Bitmap(Size.Width, Size.Height)) {
                using (Graphics graphics = Graphics.FromImage(bitmap)) {
                    PaintBarcode(owner, executionOptions, graphics);
                }
                return bitmap.Clone(new Rectangle(0, 0, currentX + QRCodeMargin, currentY + QRCodeMargin), bitmap.PixelFormat);
            }
        }
    }
}
