/*
 * Builds the parser's follow-set bit sets once, from fixed-size records in ResourceBlob. The
 * static constructor runs before any Follow field is first used, and it calls ReadFollowSet once
 * per field. ReadFollowSet decodes one record into an Antlr BitSet that has at most one nonzero
 * word.
 */
using Antlr.Runtime;
using AboutDialogs;


namespace  Draritix.Producer.Control 
{
#pragma warning disable 168, 219
#pragma warning disable 162

public partial class eca_column_expressionsParser : Parser
{
    static partial class FollowSets
    {
        /// <summary>
        /// If any read or index fails here, the failure surfaces as a TypeInitializationException,
        /// and FollowSets stays unusable for the rest of the process.
        /// </summary>
        static FollowSets()
        {
            // Records are 12 bytes apart because each holds three 4-byte integers. Follow1 starts
            // at 5712 and Follow70 starts at 6540, so the records form one contiguous block ending
            // at byte 6552.
            Follow1 = ReadFollowSet(5712);
            Follow2 = ReadFollowSet(5724);
            Follow3 = ReadFollowSet(5736);
            Follow4 = ReadFollowSet(5748);
            Follow5 = ReadFollowSet(5760);
            Follow6 = ReadFollowSet(5772);
            Follow7 = ReadFollowSet(5784);
            Follow8 = ReadFollowSet(5796);
            Follow9 = ReadFollowSet(5808);
            Follow10 = ReadFollowSet(5820);
            Follow11 = ReadFollowSet(5832);
            Follow12 = ReadFollowSet(5844);
            Follow13 = ReadFollowSet(5856);
            Follow14 = ReadFollowSet(5868);
            Follow15 = ReadFollowSet(5880);
            Follow16 = ReadFollowSet(5892);
            Follow17 = ReadFollowSet(5904);
            Follow18 = ReadFollowSet(5916);
            Follow19 = ReadFollowSet(5928);
            Follow20 = ReadFollowSet(5940);
            Follow21 = ReadFollowSet(5952);
            Follow22 = ReadFollowSet(5964);
            Follow23 = ReadFollowSet(5976);
            Follow24 = ReadFollowSet(5988);
            Follow25 = ReadFollowSet(6000);
            Follow26 = ReadFollowSet(6012);
            Follow27 = ReadFollowSet(6024);
            Follow28 = ReadFollowSet(6036);
            Follow29 = ReadFollowSet(6048);
            Follow30 = ReadFollowSet(6060);
            Follow31 = ReadFollowSet(6072);
            Follow32 = ReadFollowSet(6084);
            Follow33 = ReadFollowSet(6096);
            Follow34 = ReadFollowSet(6108);
            Follow35 = ReadFollowSet(6120);
            Follow36 = ReadFollowSet(6132);
            Follow37 = ReadFollowSet(6144);
            Follow38 = ReadFollowSet(6156);
            Follow39 = ReadFollowSet(6168);
            Follow40 = ReadFollowSet(6180);
            Follow41 = ReadFollowSet(6192);
            Follow42 = ReadFollowSet(6204);
            Follow43 = ReadFollowSet(6216);
            Follow44 = ReadFollowSet(6228);
            Follow45 = ReadFollowSet(6240);
            Follow46 = ReadFollowSet(6252);
            Follow47 = ReadFollowSet(6264);
            Follow48 = ReadFollowSet(6276);
            Follow49 = ReadFollowSet(6288);
            Follow50 = ReadFollowSet(6300);
            Follow51 = ReadFollowSet(6312);
            Follow52 = ReadFollowSet(6324);
            Follow53 = ReadFollowSet(6336);
            Follow54 = ReadFollowSet(6348);
            Follow55 = ReadFollowSet(6360);
            Follow56 = ReadFollowSet(6372);
            Follow57 = ReadFollowSet(6384);
            Follow58 = ReadFollowSet(6396);
            Follow59 = ReadFollowSet(6408);
            Follow60 = ReadFollowSet(6420);
            Follow61 = ReadFollowSet(6432);
            Follow62 = ReadFollowSet(6444);
            Follow63 = ReadFollowSet(6456);
            Follow64 = ReadFollowSet(6468);
            Follow65 = ReadFollowSet(6480);
            Follow66 = ReadFollowSet(6492);
            Follow67 = ReadFollowSet(6504);
            Follow68 = ReadFollowSet(6516);
            Follow69 = ReadFollowSet(6528);
            Follow70 = ReadFollowSet(6540);
        }

        /// <summary>
        /// The record at offset holds the value passed to UlongArrayFactory.CreateArray, then a
        /// word index, then that word's value. Only that one word is assigned, so every other word
        /// is whatever CreateArray returns.
        /// </summary>
        private static BitSet ReadFollowSet(int offset)
        {
            ulong[] data = UlongArrayFactory.CreateArray(ResourceBlob.ReadInt32(offset));
            // The cast sign-extends, so a negative stored value also sets the upper 32 bits. An
            // index outside the array throws IndexOutOfRangeException. For example, index 1 and
            // value 5 set bits 64 and 66.
            data[ResourceBlob.ReadInt32(offset + 4)] = (ulong)ResourceBlob.ReadInt32(offset + 8);
            return new BitSet(data);
        }
    }
}
}
