/*
 * Maps each StageID to the name string of its stage and, as a side effect, sets Stage's
 * IsDrawAsobi flag for it. The flag is set true on every call and turned false only for Stage076
 * and Stage098, so it reflects the last id looked up and should be read after calling. Tutorial
 * and Technique ids share the same table; the Technique ids reuse names already given to numbered
 * stages.
 */
namespace Ninja360
{
    class StageManage
    {
        /// <summary>
        /// Static and otherwise stateless, so any lookup, even one made only to show a name,
        /// changes IsDrawAsobi.
        /// </summary>
        public static string GetStageName(StageID _id)
        {
            // Set before the switch so that every id except the two that clear it leaves the flag
            // true, whatever the previous lookup set.
            Stage.GetInstance().IsDrawAsobi = true;
            switch (_id)
            {
                // Names are returned exactly as written; Stage001 to Stage099 each have their own
                // case, and the names follow no pattern derived from the number, so a new stage
                // needs a new case here.
                case StageID.Stage001: return "kantan1";
                case StageID.Stage002: return "yts1";
                case StageID.Stage003: return "hrt2";
                case StageID.Stage004: return "tns5";
                // Stage005, Stage045 and Stage096 return dk1_1, dk1_2 and dk1_3, which share a
                // stem but are separate names.
                case StageID.Stage005: return "dk1_1";
                case StageID.Stage006: return "L";
                case StageID.Stage007: return "kbts1";
                case StageID.Stage008: return "sss";
                case StageID.Stage009: return "kusi";
                case StageID.Stage010: return "rk1";
                case StageID.Stage011: return "raka";
                case StageID.Stage012: return "his";
                case StageID.Stage013: return "kantan2";
                case StageID.Stage014: return "hn";
                case StageID.Stage015: return "kantan3";
                case StageID.Stage016: return "knf1";
                case StageID.Stage017: return "gu";
                case StageID.Stage018: return "kantan7";
                case StageID.Stage019: return "nobori1";
                case StageID.Stage020: return "kj1";
                case StageID.Stage021: return "upe";
                case StageID.Stage022: return "s5";
                case StageID.Stage023: return "ko1";
                case StageID.Stage024: return "timng";
                case StageID.Stage025: return "testoge";
                case StageID.Stage026: return "kti";
                case StageID.Stage027: return "hige";
                case StageID.Stage028: return "ht";
                case StageID.Stage029: return "kantan5";
                case StageID.Stage030: return "kaidan1";
                case StageID.Stage031: return "jts1";
                case StageID.Stage032: return "kn6";
                case StageID.Stage033: return "budo";
                case StageID.Stage034: return "puo";
                case StageID.Stage035: return "hi2";
                case StageID.Stage036: return "tu";
                case StageID.Stage037: return "snkk1";
                case StageID.Stage038: return "ts4";
                case StageID.Stage039: return "tt6";
                case StageID.Stage040: return "km";
                case StageID.Stage041: return "oxo";
                case StageID.Stage042: return "tns1";
                case StageID.Stage043: return "kts4";
                case StageID.Stage044: return "htn";
                case StageID.Stage045: return "dk1_2";
                case StageID.Stage046: return "rkt";
                case StageID.Stage047: return "hb";
                case StageID.Stage048: return "kaos";
                case StageID.Stage049: return "mwr1";
                case StageID.Stage050: return "jr";
                case StageID.Stage051: return "kntn7";
                case StageID.Stage052: return "ngm1";
                case StageID.Stage053: return "tns6";
                case StageID.Stage054: return "mtf1";
                case StageID.Stage055: return "ng1";
                case StageID.Stage056: return "zr";
                case StageID.Stage057: return "lst";
                case StageID.Stage058: return "ipon6";
                case StageID.Stage059: return "cgt1";
                case StageID.Stage060: return "kakoi";
                case StageID.Stage061: return "ttg2";
                case StageID.Stage062: return "iihu";
                case StageID.Stage063: return "mv1";
                case StageID.Stage064: return "mk1";
                case StageID.Stage065: return "ipon3";
                case StageID.Stage066: return "nbrtg4";
                case StageID.Stage067: return "stt1";
                case StageID.Stage068: return "tktit1";
                case StageID.Stage069: return "cc1";
                case StageID.Stage070: return "tkr2";
                case StageID.Stage071: return "tnsm1";
                case StageID.Stage072: return "sai5";
                case StageID.Stage073: return "tgkr";
                case StageID.Stage074: return "tkt1";
                case StageID.Stage075: return "ipon4";
                // Stage076 clears the flag before returning; it is one of only two ids that do.
                case StageID.Stage076: 
                    Stage.GetInstance().IsDrawAsobi = false;
                    return "kkt";
                case StageID.Stage077: return "kwi1";
                case StageID.Stage078: return "dyy1";
                case StageID.Stage079: return "ome1";
                case StageID.Stage080: return "hokuto";
                case StageID.Stage081: return "yj1";
                case StageID.Stage082: return "kidn";
                case StageID.Stage083: return "kcf";
                case StageID.Stage084: return "nbrtg1";
                case StageID.Stage085: return "mtm1";
                case StageID.Stage086: return "mkd1";
                case StageID.Stage087: return "nan";
                case StageID.Stage088: return "dyy3";
                case StageID.Stage089: return "kgr1";
                case StageID.Stage090: return "tt2";
                case StageID.Stage091: return "tns8";
                case StageID.Stage092: return "ckt1";
                case StageID.Stage093: return "sh1";
                case StageID.Stage094: return "tns2";
                case StageID.Stage095: return "ipon5";
                case StageID.Stage096: return "dk1_3";
                case StageID.Stage097: return "mr1";
                // The second id that clears IsDrawAsobi; any new id that needs the flag off must
                // clear it the same way inside its case.
                case StageID.Stage098:
                    Stage.GetInstance().IsDrawAsobi = false;
                    return "ou1";
                case StageID.Stage099: return "rkmz1";
                // Tutorial numbers differ from their names from Tutorial03 on: Tutorial03 gives
                // tutorial4, Tutorial04 tutorial5 and Tutorial05 tutorial6, and no id returns
                // tutorial3.
                case StageID.Tutorial01: return "tutorial1";
                case StageID.Tutorial02: return "tutorial2";
                case StageID.Tutorial03: return "tutorial4";
                case StageID.Tutorial04: return "tutorial5";
                case StageID.Tutorial05: return "tutorial6";
                // Technique ids reuse numbered stage names: Technique1 matches Stage009, 2
                // Stage022, 3 Stage062, 4 Stage050 and 5 Stage044, so both ids of each pair yield
                // the same string and leave the flag true.
                case StageID.Technique1: return "kusi";
                case StageID.Technique2: return "s5";
                case StageID.Technique3: return "iihu";
                case StageID.Technique4: return "jr";
                case StageID.Technique5: return "htn";

                // Any StageID value without a case ends here, still leaving the flag true.
                default: return "";
            }
        }
    }
}
