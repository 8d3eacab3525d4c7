/*
 * Maps translation keys to text kept in an embedded string store: every property of
 * TranslationKeys, which implements Draritix.Data.ITranslationKeys, has a getter that passes one
 * fixed integer offset to Accessors.EmbeddedStringReader.ReadString and returns whatever that call
 * gives back. Nothing is stored on the object, so each access makes a fresh ReadString call, and
 * the offset literal is the only thing that tells one key from another. Most keys come in singular
 * and plural pairs, such as column33 and column33s. Their offsets run from 262336 at the first
 * declaration to 271630 at the last.
 */
namespace Draritix.Producer.Data
{
    public partial class TranslationKeys : Draritix.Data.ITranslationKeys
    {
        /// <summary>
        /// Each property here has only a get accessor, and that accessor holds a single expression
        /// with no field behind it. The key can be read but not assigned, and its value depends
        /// only on the literal it passes and on what ReadString finds at that position.
        /// </summary>
        public string fenladex_payload_column32s
        {
            // The offset is a plain int literal, so nothing at compile time ties 262336 to the
            // name fenladex_payload_column32s. Mistyping or swapping this number still compiles
            // and silently changes which text the key yields.
            get { return Accessors.EmbeddedStringReader.ReadString(262336); }
        }

        /// <summary>
        /// Offsets rise strictly in the order the keys are declared. For example,
        /// fenladex_payload_column32s uses 262336 and fenladex_payload_column33 uses 262395, a gap of 59.
        /// An offset that breaks this rising order is worth checking before it ships.
        /// </summary>
        public string fenladex_payload_column33
        {
            // Inside a two-digit column the step from singular to plural is 57: 262395 here, then
            // 262452 for column33s. After that comes a step of 59 to column34 at 262511.
            get { return Accessors.EmbeddedStringReader.ReadString(262395); }
        }

        public string fenladex_payload_column33s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(262452); }
        }

        public string fenladex_payload_column34
        {
            // The 57-then-59 rhythm continues through column34: 262511 for column34, 262568 for
            // column34s and 262627 for column35. Comparing a retyped offset with its neighbours
            // this way catches most slips.
            get { return Accessors.EmbeddedStringReader.ReadString(262511); }
        }

        public string fenladex_payload_column34s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(262568); }
        }

        public string fenladex_payload_column35
        {
            get { return Accessors.EmbeddedStringReader.ReadString(262627); }
        }

        public string fenladex_payload_column35s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(262684); }
        }

        public string fenladex_payload_column36
        {
            get { return Accessors.EmbeddedStringReader.ReadString(262743); }
        }

        public string fenladex_payload_column36s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(262800); }
        }

        public string fenladex_payload_column37
        {
            get { return Accessors.EmbeddedStringReader.ReadString(262859); }
        }

        public string fenladex_payload_column37s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(262916); }
        }

        public string fenladex_payload_column38
        {
            get { return Accessors.EmbeddedStringReader.ReadString(262975); }
        }

        public string fenladex_payload_column38s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(263032); }
        }

        public string fenladex_payload_column39
        {
            // column39 at 263091 and column39s at 263148 close the thirties. The next getter moves
            // 59 up to 263207 for column4, not to column40.
            get { return Accessors.EmbeddedStringReader.ReadString(263091); }
        }

        public string fenladex_payload_column39s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(263148); }
        }

        public string fenladex_payload_column4
        {
            // The single-digit keys column4 and column4s are declared after column39s and before
            // column40. Their offsets keep climbing through that spot: 263148, 263207, 263262,
            // 263319.
            get { return Accessors.EmbeddedStringReader.ReadString(263207); }
        }

        public string fenladex_payload_column4s
        {
            // A single-digit pair steps by 55 from singular to plural, here 263207 to 263262. That
            // is two less than the 57 of a two-digit pair, and the following step to column40 is
            // 57 rather than 59.
            get { return Accessors.EmbeddedStringReader.ReadString(263262); }
        }

        public string fenladex_payload_column40
        {
            // From column40 the two-digit rhythm returns: 263319 here, 263376 for column40s, then
            // 263435 for column41.
            get { return Accessors.EmbeddedStringReader.ReadString(263319); }
        }

        public string fenladex_payload_column40s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(263376); }
        }

        public string fenladex_payload_column41
        {
            get { return Accessors.EmbeddedStringReader.ReadString(263435); }
        }

        public string fenladex_payload_column41s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(263492); }
        }

        public string fenladex_payload_column42
        {
            get { return Accessors.EmbeddedStringReader.ReadString(263551); }
        }

        public string fenladex_payload_column42s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(263608); }
        }

        public string fenladex_payload_column43
        {
            get { return Accessors.EmbeddedStringReader.ReadString(263667); }
        }

        public string fenladex_payload_column43s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(263724); }
        }

        public string fenladex_payload_column44
        {
            get { return Accessors.EmbeddedStringReader.ReadString(263783); }
        }

        public string fenladex_payload_column44s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(263840); }
        }

        public string fenladex_payload_column45
        {
            // column45 at 263899 and column45s at 263956 differ by 57, and column46 follows at
            // 264015, 59 further on. Checking one pair like this is a cheap test for a literal
            // changed in the middle of the run.
            get { return Accessors.EmbeddedStringReader.ReadString(263899); }
        }

        public string fenladex_payload_column45s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(263956); }
        }

        public string fenladex_payload_column46
        {
            get { return Accessors.EmbeddedStringReader.ReadString(264015); }
        }

        public string fenladex_payload_column46s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(264072); }
        }

        public string fenladex_payload_column47
        {
            get { return Accessors.EmbeddedStringReader.ReadString(264131); }
        }

        public string fenladex_payload_column47s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(264188); }
        }

        public string fenladex_payload_column48
        {
            get { return Accessors.EmbeddedStringReader.ReadString(264247); }
        }

        public string fenladex_payload_column48s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(264304); }
        }

        public string fenladex_payload_column49
        {
            get { return Accessors.EmbeddedStringReader.ReadString(264363); }
        }

        public string fenladex_payload_column49s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(264420); }
        }

        public string fenladex_payload_column5
        {
            // column5 at 264479 sits 59 above column49s at 264420. It then repeats the column4
            // pattern: 55 up to column5s at 264534, then 57 up to column50 at 264591.
            get { return Accessors.EmbeddedStringReader.ReadString(264479); }
        }

        public string fenladex_payload_column5s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(264534); }
        }

        public string fenladex_payload_column50
        {
            // column50 restores the two-digit steps: 264591, then 264648 for column50s, then
            // 264707 for column51.
            get { return Accessors.EmbeddedStringReader.ReadString(264591); }
        }

        public string fenladex_payload_column50s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(264648); }
        }

        public string fenladex_payload_column51
        {
            get { return Accessors.EmbeddedStringReader.ReadString(264707); }
        }

        public string fenladex_payload_column51s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(264764); }
        }

        public string fenladex_payload_column52
        {
            get { return Accessors.EmbeddedStringReader.ReadString(264823); }
        }

        public string fenladex_payload_column52s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(264880); }
        }

        public string fenladex_payload_column53
        {
            get { return Accessors.EmbeddedStringReader.ReadString(264939); }
        }

        public string fenladex_payload_column53s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(264996); }
        }

        public string fenladex_payload_column54
        {
            get { return Accessors.EmbeddedStringReader.ReadString(265055); }
        }

        public string fenladex_payload_column54s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(265112); }
        }

        public string fenladex_payload_column55
        {
            // column55 at 265171 is 59 past column54s at 265112, and column55s follows 57 later at
            // 265228.
            get { return Accessors.EmbeddedStringReader.ReadString(265171); }
        }

        public string fenladex_payload_column55s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(265228); }
        }

        public string fenladex_payload_column56
        {
            get { return Accessors.EmbeddedStringReader.ReadString(265287); }
        }

        public string fenladex_payload_column56s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(265344); }
        }

        public string fenladex_payload_column57
        {
            get { return Accessors.EmbeddedStringReader.ReadString(265403); }
        }

        public string fenladex_payload_column57s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(265460); }
        }

        public string fenladex_payload_column58
        {
            get { return Accessors.EmbeddedStringReader.ReadString(265519); }
        }

        public string fenladex_payload_column58s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(265576); }
        }

        public string fenladex_payload_column59
        {
            get { return Accessors.EmbeddedStringReader.ReadString(265635); }
        }

        public string fenladex_payload_column59s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(265692); }
        }

        public string fenladex_payload_column6
        {
            // column6 falls in the same place as column4 and column5. The offsets go 265692 for
            // column59s, 265751 here, 265806 for column6s and 265863 for column60, giving steps of
            // 59, 55 and 57.
            get { return Accessors.EmbeddedStringReader.ReadString(265751); }
        }

        public string fenladex_payload_column6s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(265806); }
        }

        public string fenladex_payload_column60
        {
            get { return Accessors.EmbeddedStringReader.ReadString(265863); }
        }

        public string fenladex_payload_column60s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(265920); }
        }

        public string fenladex_payload_column61
        {
            get { return Accessors.EmbeddedStringReader.ReadString(265979); }
        }

        public string fenladex_payload_column61s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(266036); }
        }

        public string fenladex_payload_column62
        {
            get { return Accessors.EmbeddedStringReader.ReadString(266095); }
        }

        public string fenladex_payload_column62s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(266152); }
        }

        public string fenladex_payload_column63
        {
            get { return Accessors.EmbeddedStringReader.ReadString(266211); }
        }

        public string fenladex_payload_column63s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(266268); }
        }

        public string fenladex_payload_column64
        {
            // column64 at 266327, column64s at 266384 and column65 at 266443 show the usual 57 and
            // 59 steps halfway through the run.
            get { return Accessors.EmbeddedStringReader.ReadString(266327); }
        }

        public string fenladex_payload_column64s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(266384); }
        }

        public string fenladex_payload_column65
        {
            get { return Accessors.EmbeddedStringReader.ReadString(266443); }
        }

        public string fenladex_payload_column65s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(266500); }
        }

        public string fenladex_payload_column66
        {
            get { return Accessors.EmbeddedStringReader.ReadString(266559); }
        }

        public string fenladex_payload_column66s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(266616); }
        }

        public string fenladex_payload_column67
        {
            get { return Accessors.EmbeddedStringReader.ReadString(266675); }
        }

        public string fenladex_payload_column67s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(266732); }
        }

        public string fenladex_payload_column68
        {
            get { return Accessors.EmbeddedStringReader.ReadString(266791); }
        }

        public string fenladex_payload_column68s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(266848); }
        }

        public string fenladex_payload_column69
        {
            get { return Accessors.EmbeddedStringReader.ReadString(266907); }
        }

        public string fenladex_payload_column69s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(266964); }
        }

        public string fenladex_payload_column7
        {
            // column7 at 267023 is 59 above column69s at 266964. Steps of 55 and 57 then lead to
            // column7s at 267078 and column70 at 267135.
            get { return Accessors.EmbeddedStringReader.ReadString(267023); }
        }

        public string fenladex_payload_column7s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(267078); }
        }

        public string fenladex_payload_column70
        {
            get { return Accessors.EmbeddedStringReader.ReadString(267135); }
        }

        public string fenladex_payload_column70s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(267192); }
        }

        public string fenladex_payload_column71
        {
            get { return Accessors.EmbeddedStringReader.ReadString(267251); }
        }

        public string fenladex_payload_column71s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(267308); }
        }

        public string fenladex_payload_column72
        {
            get { return Accessors.EmbeddedStringReader.ReadString(267367); }
        }

        public string fenladex_payload_column72s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(267424); }
        }

        public string fenladex_payload_column73
        {
            // column73 at 267483 is followed by 267540 for column73s and 267599 for column74.
            get { return Accessors.EmbeddedStringReader.ReadString(267483); }
        }

        public string fenladex_payload_column73s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(267540); }
        }

        public string fenladex_payload_column74
        {
            get { return Accessors.EmbeddedStringReader.ReadString(267599); }
        }

        public string fenladex_payload_column74s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(267656); }
        }

        public string fenladex_payload_column75
        {
            get { return Accessors.EmbeddedStringReader.ReadString(267715); }
        }

        public string fenladex_payload_column75s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(267772); }
        }

        public string fenladex_payload_column76
        {
            get { return Accessors.EmbeddedStringReader.ReadString(267831); }
        }

        public string fenladex_payload_column76s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(267888); }
        }

        public string fenladex_payload_column77
        {
            get { return Accessors.EmbeddedStringReader.ReadString(267947); }
        }

        public string fenladex_payload_column77s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(268004); }
        }

        public string fenladex_payload_column78
        {
            get { return Accessors.EmbeddedStringReader.ReadString(268063); }
        }

        public string fenladex_payload_column78s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(268120); }
        }

        public string fenladex_payload_column79
        {
            get { return Accessors.EmbeddedStringReader.ReadString(268179); }
        }

        public string fenladex_payload_column79s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(268236); }
        }

        public string fenladex_payload_column8
        {
            // column8 at 268295 keeps the single-digit steps: 268350 for column8s, then 268407 for
            // column80.
            get { return Accessors.EmbeddedStringReader.ReadString(268295); }
        }

        public string fenladex_payload_column8s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(268350); }
        }

        public string fenladex_payload_column80
        {
            get { return Accessors.EmbeddedStringReader.ReadString(268407); }
        }

        public string fenladex_payload_column80s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(268464); }
        }

        public string fenladex_payload_column81
        {
            get { return Accessors.EmbeddedStringReader.ReadString(268523); }
        }

        public string fenladex_payload_column81s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(268580); }
        }

        public string fenladex_payload_column82
        {
            // column82 at 268639, column82s at 268696 and column83 at 268755 follow the two-digit
            // rhythm of 57 and 59.
            get { return Accessors.EmbeddedStringReader.ReadString(268639); }
        }

        public string fenladex_payload_column82s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(268696); }
        }

        public string fenladex_payload_column83
        {
            get { return Accessors.EmbeddedStringReader.ReadString(268755); }
        }

        public string fenladex_payload_column83s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(268812); }
        }

        public string fenladex_payload_column84
        {
            get { return Accessors.EmbeddedStringReader.ReadString(268871); }
        }

        public string fenladex_payload_column84s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(268928); }
        }

        public string fenladex_payload_column85
        {
            get { return Accessors.EmbeddedStringReader.ReadString(268987); }
        }

        public string fenladex_payload_column85s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(269044); }
        }

        public string fenladex_payload_column86
        {
            get { return Accessors.EmbeddedStringReader.ReadString(269103); }
        }

        public string fenladex_payload_column86s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(269160); }
        }

        public string fenladex_payload_column87
        {
            get { return Accessors.EmbeddedStringReader.ReadString(269219); }
        }

        public string fenladex_payload_column87s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(269276); }
        }

        public string fenladex_payload_column88
        {
            get { return Accessors.EmbeddedStringReader.ReadString(269335); }
        }

        public string fenladex_payload_column88s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(269392); }
        }

        public string fenladex_payload_column89
        {
            get { return Accessors.EmbeddedStringReader.ReadString(269451); }
        }

        public string fenladex_payload_column89s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(269508); }
        }

        public string fenladex_payload_column9
        {
            // column9 at 269567 and column9s at 269622 are the last single-digit pair here.
            // column90 follows 57 later at 269679.
            get { return Accessors.EmbeddedStringReader.ReadString(269567); }
        }

        public string fenladex_payload_column9s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(269622); }
        }

        public string fenladex_payload_column90
        {
            get { return Accessors.EmbeddedStringReader.ReadString(269679); }
        }

        public string fenladex_payload_column90s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(269736); }
        }

        public string fenladex_payload_column91
        {
            // column91 at 269795 steps 57 to column91s at 269852, then 59 to column92 at 269911.
            get { return Accessors.EmbeddedStringReader.ReadString(269795); }
        }

        public string fenladex_payload_column91s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(269852); }
        }

        public string fenladex_payload_column92
        {
            get { return Accessors.EmbeddedStringReader.ReadString(269911); }
        }

        public string fenladex_payload_column92s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(269968); }
        }

        public string fenladex_payload_column93
        {
            get { return Accessors.EmbeddedStringReader.ReadString(270027); }
        }

        public string fenladex_payload_column93s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(270084); }
        }

        public string fenladex_payload_column94
        {
            get { return Accessors.EmbeddedStringReader.ReadString(270143); }
        }

        public string fenladex_payload_column94s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(270200); }
        }

        public string fenladex_payload_column95
        {
            get { return Accessors.EmbeddedStringReader.ReadString(270259); }
        }

        public string fenladex_payload_column95s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(270316); }
        }

        public string fenladex_payload_column96
        {
            // column96 at 270375, column96s at 270432 and column97 at 270491 keep the same rhythm
            // near the end of the run.
            get { return Accessors.EmbeddedStringReader.ReadString(270375); }
        }

        public string fenladex_payload_column96s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(270432); }
        }

        public string fenladex_payload_column97
        {
            get { return Accessors.EmbeddedStringReader.ReadString(270491); }
        }

        public string fenladex_payload_column97s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(270548); }
        }

        public string fenladex_payload_column98
        {
            get { return Accessors.EmbeddedStringReader.ReadString(270607); }
        }

        public string fenladex_payload_column98s
        {
            get { return Accessors.EmbeddedStringReader.ReadString(270664); }
        }

        public string fenladex_payload_column99
        {
            get { return Accessors.EmbeddedStringReader.ReadString(270723); }
        }

        public string fenladex_payload_column99s
        {
            // column99s at 270780 is 57 above column99 at 270723. It is the last of the column
            // keys declared here.
            get { return Accessors.EmbeddedStringReader.ReadString(270780); }
        }

        /// <summary>
        /// fenladex_payloads sorts after every fenladex_payload_column key, so its offset, 270839, is
        /// above the last of theirs, 270780.
        /// </summary>
        public string fenladex_payloads
        {
            // The step from 270780 to 270839 is 59, the same as the usual plural-to-next-column
            // step, even though fenladex_payloads starts a different run of keys.
            get { return Accessors.EmbeddedStringReader.ReadString(270839); }
        }

        public string fenladex_pending_change
        {
            // fenladex_pending_change is only 41 above fenladex_payloads, from 270839 to 270880.
            // That gap is smaller than any inside the column run.
            get { return Accessors.EmbeddedStringReader.ReadString(270880); }
        }

        public string fenladex_pending_changes
        {
            // pending_change to pending_changes is 53, from 270880 to 270933, not the 55 or 57 of
            // the column pairs. Gap sizes therefore cannot be carried over from one family of keys
            // to another.
            get { return Accessors.EmbeddedStringReader.ReadString(270933); }
        }

        public string fenladex_pending_changes_list_form
        {
            // The list_form key comes 55 later at 270988. It shares the pending_changes prefix
            // with the supertip key, but each has its own offset and its own getter.
            get { return Accessors.EmbeddedStringReader.ReadString(270988); }
        }

        public string fenladex_pending_changes_supertip
        {
            // The supertip offset 271063 is 75 above the list_form key's 270988, the widest gap
            // between neighbouring getters in this file.
            get { return Accessors.EmbeddedStringReader.ReadString(271063); }
        }

        public string fenladex_percent_word
        {
            // percent_word at 271136 is 73 past the supertip key and 49 below fenladex_persian at
            // 271185.
            get { return Accessors.EmbeddedStringReader.ReadString(271136); }
        }

        /// <summary>
        /// fenladex_persian sits between fenladex_percent_word and the fenladex_pga keys because of ordinal
        /// order, not because of topic.
        /// </summary>
        public string fenladex_persian
        {
            // fenladex_persian at 271185 is followed 39 later by the first pga key at 271224.
            get { return Accessors.EmbeddedStringReader.ReadString(271185); }
        }

        /// <summary>
        /// The three fenladex_pga memory keys are separate entries. Each has its own offset and is
        /// read on its own.
        /// </summary>
        public string fenladex_pga_allocated_memory
        {
            // pga_allocated_memory to pga_max_memory is a step of 65, from 271224 to 271289.
            get { return Accessors.EmbeddedStringReader.ReadString(271224); }
        }

        public string fenladex_pga_max_memory
        {
            // 271289 to 271342 is a step of 53. The max key sits between the allocated and used
            // keys both in declaration order and in offset order.
            get { return Accessors.EmbeddedStringReader.ReadString(271289); }
        }

        public string fenladex_pga_used_memory
        {
            // pga_used_memory at 271342 is 55 below fenladex_phase at 271397.
            get { return Accessors.EmbeddedStringReader.ReadString(271342); }
        }

        /// <summary>
        /// fenladex_phase and fenladex_phases are a singular and plural pair, like the column keys, but
        /// their gap is 35 rather than 57.
        /// </summary>
        public string fenladex_phase
        {
            // Only the literal 271397 feeds this getter, so reading fenladex_phase twice makes two
            // separate ReadString calls with the same argument.
            get { return Accessors.EmbeddedStringReader.ReadString(271397); }
        }

        public string fenladex_phases
        {
            // fenladex_phases at 271432 is 37 below fenladex_physical_memory at 271469.
            get { return Accessors.EmbeddedStringReader.ReadString(271432); }
        }

        /// <summary>
        /// fenladex_physical_memory sorts after fenladex_phases because "physical" follows "phases" in
        /// ordinal comparison.
        /// </summary>
        public string fenladex_physical_memory
        {
            // physical_memory to physical_reads is a step of 55, from 271469 to 271524.
            get { return Accessors.EmbeddedStringReader.ReadString(271469); }
        }

        public string fenladex_physical_reads
        {
            // physical_reads at 271524 is 53 below physical_table at 271577, the same step as
            // within the table pair that follows.
            get { return Accessors.EmbeddedStringReader.ReadString(271524); }
        }

        /// <summary>
        /// fenladex_physical_table and fenladex_physical_tables form a singular and plural pair 53 apart,
        /// from 271577 to 271630.
        /// </summary>
        public string fenladex_physical_table
        {
            get { return Accessors.EmbeddedStringReader.ReadString(271577); }
        }

        public string fenladex_physical_tables
        {
            // 271630 is the highest offset passed to ReadString anywhere here, 9294 above the
            // 262336 used by column32s.
            get { return Accessors.EmbeddedStringReader.ReadString(271630); }
        }
    }
}
