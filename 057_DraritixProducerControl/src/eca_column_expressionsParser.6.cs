/*
 * Sets up one ANTLR 3 prediction DFA for eca_column_expressionsParser, plus the table of follow
 * sets the parser keeps for error recovery. PredictionDfa's static constructor unpacks the state
 * tables once into static fields. Each instance then copies those same arrays into the fields of
 * the Antlr.Runtime.DFA base class, so every instance shares them. A tag number fixes which
 * grammar decision the instance predicts. Every table, index and text comes from the Lookups
 * resource readers and not from literals, so editing these tables means editing those resources.
 */
namespace Draritix.Producer.Control {
    using Antlr.Runtime;
    
    
    public partial class eca_column_expressionsParser : Parser {
        private partial class PredictionDfa : Antlr.Runtime.DFA {
            
            /// <summary>
            /// The runtime runs this once, before the first PredictionDfa is built, so the shared
            /// tables are complete before any instance copies them. The steps depend on one another
            /// in order: fill transitionSpec, take its length as the state count, then unpack one
            /// transition row per state.
            /// </summary>
            static PredictionDfa() {
                int numStates, i;
                // The array length is read from the resource blob. It must be large enough for
                // every index assigned below, or those assignments throw IndexOutOfRangeException
                // while the type initializer runs, and the type then becomes unusable.
                string[] specs = Lookups.StringArrayFactory.CreateStringArray(Lookups.ResourceBlob.ReadInt32(5524));
                // Each entry holds the encoded transition row for one state. Several states get
                // the same interned string, because states with identical outgoing edges can share
                // one encoded row.
                specs[Lookups.ResourceBlob.ReadInt32(5528)] = Lookups.ResourceStrings.ReadInternedString(9731);
                specs[Lookups.ResourceBlob.ReadInt32(5532)] = "";
                specs[Lookups.ResourceBlob.ReadInt32(5536)] = Lookups.ResourceStrings.ReadInternedString(9744);
                specs[Lookups.ResourceBlob.ReadInt32(5540)] = "";
                specs[Lookups.ResourceBlob.ReadInt32(5544)] = Lookups.ResourceStrings.ReadInternedString(9757);
                specs[Lookups.ResourceBlob.ReadInt32(5548)] = Lookups.ResourceStrings.ReadInternedString(9757);
                specs[Lookups.ResourceBlob.ReadInt32(5552)] = Lookups.ResourceStrings.ReadInternedString(9770);
                specs[Lookups.ResourceBlob.ReadInt32(5556)] = Lookups.ResourceStrings.ReadInternedString(9791);
                specs[Lookups.ResourceBlob.ReadInt32(5560)] = Lookups.ResourceStrings.ReadInternedString(9791);
                specs[Lookups.ResourceBlob.ReadInt32(5564)] = Lookups.ResourceStrings.ReadInternedString(9804);
                specs[Lookups.ResourceBlob.ReadInt32(5568)] = Lookups.ResourceStrings.ReadInternedString(9841);
                specs[Lookups.ResourceBlob.ReadInt32(5572)] = Lookups.ResourceStrings.ReadInternedString(9841);
                specs[Lookups.ResourceBlob.ReadInt32(5576)] = Lookups.ResourceStrings.ReadInternedString(9841);
                specs[Lookups.ResourceBlob.ReadInt32(5580)] = Lookups.ResourceStrings.ReadInternedString(9841);
                specs[Lookups.ResourceBlob.ReadInt32(5584)] = Lookups.ResourceStrings.ReadInternedString(9862);
                specs[Lookups.ResourceBlob.ReadInt32(5588)] = Lookups.ResourceStrings.ReadInternedString(9875);
                specs[Lookups.ResourceBlob.ReadInt32(5592)] = Lookups.ResourceStrings.ReadInternedString(9912);
                specs[Lookups.ResourceBlob.ReadInt32(5596)] = Lookups.ResourceStrings.ReadInternedString(9929);
                specs[Lookups.ResourceBlob.ReadInt32(5600)] = Lookups.ResourceStrings.ReadInternedString(9929);
                specs[Lookups.ResourceBlob.ReadInt32(5604)] = Lookups.ResourceStrings.ReadInternedString(9929);
                specs[Lookups.ResourceBlob.ReadInt32(5608)] = Lookups.ResourceStrings.ReadInternedString(9929);
                specs[Lookups.ResourceBlob.ReadInt32(5612)] = Lookups.ResourceStrings.ReadInternedString(9950);
                specs[Lookups.ResourceBlob.ReadInt32(5616)] = Lookups.ResourceStrings.ReadInternedString(9963);
                specs[Lookups.ResourceBlob.ReadInt32(5620)] = Lookups.ResourceStrings.ReadInternedString(9992);
                specs[Lookups.ResourceBlob.ReadInt32(5624)] = Lookups.ResourceStrings.ReadInternedString(10009);
                specs[Lookups.ResourceBlob.ReadInt32(5628)] = Lookups.ResourceStrings.ReadInternedString(10009);
                specs[Lookups.ResourceBlob.ReadInt32(5632)] = Lookups.ResourceStrings.ReadInternedString(10009);
                specs[Lookups.ResourceBlob.ReadInt32(5636)] = Lookups.ResourceStrings.ReadInternedString(10038);
                specs[Lookups.ResourceBlob.ReadInt32(5640)] = Lookups.ResourceStrings.ReadInternedString(10051);
                specs[Lookups.ResourceBlob.ReadInt32(5644)] = "";
                specs[Lookups.ResourceBlob.ReadInt32(5648)] = Lookups.ResourceStrings.ReadInternedString(10088);
                specs[Lookups.ResourceBlob.ReadInt32(5652)] = Lookups.ResourceStrings.ReadInternedString(10113);
                specs[Lookups.ResourceBlob.ReadInt32(5656)] = Lookups.ResourceStrings.ReadInternedString(10113);
                specs[Lookups.ResourceBlob.ReadInt32(5660)] = Lookups.ResourceStrings.ReadInternedString(10113);
                specs[Lookups.ResourceBlob.ReadInt32(5664)] = Lookups.ResourceStrings.ReadInternedString(10113);
                specs[Lookups.ResourceBlob.ReadInt32(5668)] = Lookups.ResourceStrings.ReadInternedString(10134);
                specs[Lookups.ResourceBlob.ReadInt32(5672)] = Lookups.ResourceStrings.ReadInternedString(10147);
                specs[Lookups.ResourceBlob.ReadInt32(5676)] = Lookups.ResourceStrings.ReadInternedString(10176);
                specs[Lookups.ResourceBlob.ReadInt32(5680)] = Lookups.ResourceStrings.ReadInternedString(10193);
                specs[Lookups.ResourceBlob.ReadInt32(5684)] = Lookups.ResourceStrings.ReadInternedString(10193);
                specs[Lookups.ResourceBlob.ReadInt32(5688)] = Lookups.ResourceStrings.ReadInternedString(10193);
                specs[Lookups.ResourceBlob.ReadInt32(5692)] = Lookups.ResourceStrings.ReadInternedString(10214);
                specs[Lookups.ResourceBlob.ReadInt32(5696)] = Lookups.ResourceStrings.ReadInternedString(10227);
                // transitionSpec must be set before its length is read just below, because the
                // length of this array decides how many transition rows get built.
                transitionSpec = specs;
                // In the ANTLR 3 DFA format, eot gives each state's transition on end of token and
                // eof its transition on end of input. Both are run-length encoded strings that
                // UnpackEncodedString expands into short arrays.
                eot = DFA.UnpackEncodedString(Lookups.ResourceStrings.ReadInternedString(10248));
                eof = DFA.UnpackEncodedString(Lookups.ResourceStrings.ReadInternedString(10253));
                // min and max hold the lowest and highest symbol each state has an edge for. They
                // are unpacked as unsigned chars because they hold symbol values, not state
                // numbers. Prediction looks up a symbol's transition at its offset from min.
                min = DFA.UnpackEncodedStringToUnsignedChars(Lookups.ResourceStrings.ReadInternedString(10282));
                max = DFA.UnpackEncodedStringToUnsignedChars(Lookups.ResourceStrings.ReadInternedString(10311));
                // accept maps accept states to the alternative they predict. special marks states
                // whose next step is decided by a special-state handler and not by table lookup.
                accept = DFA.UnpackEncodedString(Lookups.ResourceStrings.ReadInternedString(10340));
                special = DFA.UnpackEncodedString(Lookups.ResourceStrings.ReadInternedString(10369));
                // The state count comes from the spec array itself, so the transition table always
                // has one slot per spec entry.
                numStates = (int)Lookups.StringArrayLength.GetLength(transitionSpec);
                // Builds a jagged array with numStates rows. The loop below fills the rows, and a
                // slot it doesn't reach keeps its default null.
                transition = Lookups.ShortJaggedArrayFactory.CreateArray(numStates);
                // The loop's start and stride are both read from the resource blob, so exactly
                // which states get a row depends on those two values.
                for (i = Lookups.ResourceBlob.ReadInt32(5700); i < numStates; i += Lookups.ResourceBlob.ReadInt32(5704)) {
                    transition[i] = DFA.UnpackEncodedString(transitionSpec[i]);
                }
            }
            
            /// <summary>
            /// The recognizer is kept so that prediction can read its input and report errors
            /// through it.
            /// </summary>
            public PredictionDfa(BaseRecognizer recognizer) {
                this.recognizer = recognizer;
                // The decision number tells this DFA apart from the parser's other decisions. It
                // appears in the NoViableAltException built when prediction fails.
                this.decisionNumber = Lookups.ResourceBlob.ReadInt32(5708);
                // Copies references, not contents. Every instance points at the same static
                // arrays, so changing one element at run time would change prediction for all
                // instances.
                base.eot = eot;
                base.eof = eof;
                base.min = min;
                base.max = max;
                base.accept = accept;
                base.special = special;
                base.transition = transition;
            }
            
            /// <summary>
            /// In ANTLR 3 the description names the decision in no-viable-alternative reports. Here
            /// the text comes from the string resources.
            /// </summary>
            public override string Description {
                get {
                    return Lookups.ResourceStrings.ReadInternedString(9585);
                }
            }
            
            /// <summary>
            /// The override is left empty, so this DFA does nothing of its own when no alternative
            /// is viable. How the resulting exception is handled depends on the base class and the
            /// calling rule.
            /// </summary>
            public override void Error(NoViableAltException nvae) {
            }
        }
        
        private static partial class FollowSets {
            /// <summary>
            /// Follow1 through Follow70 are static readonly, so they can be assigned only by an
            /// initializer or the static constructor of FollowSets. In ANTLR 3 parsers, follow sets
            /// list the token types that may come after a rule reference and are used to
            /// resynchronise after a mismatch.
            /// </summary>
            public static readonly BitSet Follow1;
            public static readonly BitSet Follow2;
            public static readonly BitSet Follow3;
            public static readonly BitSet Follow4;
            public static readonly BitSet Follow5;
            public static readonly BitSet Follow6;
            public static readonly BitSet Follow7;
            public static readonly BitSet Follow8;
            public static readonly BitSet Follow9;
            public static readonly BitSet Follow10;
            public static readonly BitSet Follow11;
            public static readonly BitSet Follow12;
            public static readonly BitSet Follow13;
            public static readonly BitSet Follow14;
            public static readonly BitSet Follow15;
            public static readonly BitSet Follow16;
            public static readonly BitSet Follow17;
            public static readonly BitSet Follow18;
            public static readonly BitSet Follow19;
            public static readonly BitSet Follow20;
            public static readonly BitSet Follow21;
            public static readonly BitSet Follow22;
            public static readonly BitSet Follow23;
            public static readonly BitSet Follow24;
            public static readonly BitSet Follow25;
            public static readonly BitSet Follow26;
            public static readonly BitSet Follow27;
            public static readonly BitSet Follow28;
            public static readonly BitSet Follow29;
            public static readonly BitSet Follow30;
            public static readonly BitSet Follow31;
            public static readonly BitSet Follow32;
            public static readonly BitSet Follow33;
            public static readonly BitSet Follow34;
            public static readonly BitSet Follow35;
            public static readonly BitSet Follow36;
            public static readonly BitSet Follow37;
            public static readonly BitSet Follow38;
            public static readonly BitSet Follow39;
            public static readonly BitSet Follow40;
            public static readonly BitSet Follow41;
            public static readonly BitSet Follow42;
            public static readonly BitSet Follow43;
            public static readonly BitSet Follow44;
            public static readonly BitSet Follow45;
            public static readonly BitSet Follow46;
            public static readonly BitSet Follow47;
            public static readonly BitSet Follow48;
            public static readonly BitSet Follow49;
            public static readonly BitSet Follow50;
            public static readonly BitSet Follow51;
            public static readonly BitSet Follow52;
            public static readonly BitSet Follow53;
            public static readonly BitSet Follow54;
            public static readonly BitSet Follow55;
            public static readonly BitSet Follow56;
            public static readonly BitSet Follow57;
            public static readonly BitSet Follow58;
            public static readonly BitSet Follow59;
            public static readonly BitSet Follow60;
            public static readonly BitSet Follow61;
            public static readonly BitSet Follow62;
            public static readonly BitSet Follow63;
            public static readonly BitSet Follow64;
            public static readonly BitSet Follow65;
            public static readonly BitSet Follow66;
            public static readonly BitSet Follow67;
            public static readonly BitSet Follow68;
            public static readonly BitSet Follow69;
            /// <summary>
            /// Follow70 is the last of the seventy sets. If the grammar gains a rule reference that
            /// needs a new set, the field and its initialization must be added to FollowSets
            /// together.
            /// </summary>
            public static readonly BitSet Follow70;
        }
    }
}
