/*
 * Looks up three target times for a stage in a fixed table keyed by StageID and hands them back as
 * strings through out parameters, without computing them. Each of Stage001 to Stage099 has its own
 * row, and every other id falls to one shared default row. Nothing is stored between calls, so the
 * same id always yields the same three strings.
 */
namespace Ninja360
{
    /// <summary>
    /// Target times (gold, silver, bronze) of each stage, as five-digit MSSHH strings like
    /// ClearTimeManage's.
    /// </summary>
    class TargetTimeManage
    {
        /// <summary>
        /// A numbered stage's targets come from a plain clear of its layout, time T: gold 1.25 T,
        /// silver 1.75 T, bronze 2.5 T, each rounded up to half a second. Tutorials and techniques
        /// take the default.
        /// </summary>
        public static void GetTargetTime(StageID _id, out string _gold, out string _silver, out string _bronze)
        {
            // Every branch assigns all three out values before break, as C# requires of out
            // parameters, so a caller never gets an unassigned result, whatever id is passed.
            switch (_id)
            {
                // Under the MSSHH layout in the class comment, "00450" reads as 0 minutes 04.50
                // seconds, "00600" as 06.00 and "00850" as 08.50.
                case StageID.Stage001: _gold = "00450"; _silver = "00600"; _bronze = "00850"; break;
                // In every row, gold is the smallest string and bronze the largest. Because each
                // value is zero-padded to five digits, ordinal string order matches time order, so
                // "00400" sorts before "00550".
                case StageID.Stage002: _gold = "00400"; _silver = "00550"; _bronze = "00800"; break;
                // Every value ends in 00 or 50, so, read as MSSHH, every target falls on a whole
                // or half second.
                case StageID.Stage003: _gold = "00450"; _silver = "00650"; _bronze = "00900"; break;
                case StageID.Stage004: _gold = "00450"; _silver = "00650"; _bronze = "00900"; break;
                // Stage005 and Stage048 share the largest targets in the table, 00550, 00750 and
                // 01050. Read as MSSHH, 01050 is 10.50 seconds, with the minute digit still 0.
                case StageID.Stage005: _gold = "00550"; _silver = "00750"; _bronze = "01050"; break;
                // Here the silver-to-bronze gap is 200, the smallest in the table; elsewhere it is
                // 250 or 300. The gold-to-silver gap is 150 or 200 in every row.
                case StageID.Stage006: _gold = "00400"; _silver = "00600"; _bronze = "00800"; break;
                case StageID.Stage007: _gold = "00450"; _silver = "00600"; _bronze = "00850"; break;
                case StageID.Stage008: _gold = "00450"; _silver = "00650"; _bronze = "00900"; break;
                case StageID.Stage009: _gold = "00500"; _silver = "00700"; _bronze = "00950"; break;
                // Stage010 has a three-second silver-to-bronze gap, from 00700 to 01000, the
                // widest gap the table uses.
                case StageID.Stage010: _gold = "00500"; _silver = "00700"; _bronze = "01000"; break;
                // Stage011 copies Stage002 exactly, and many stages share one of a handful of
                // rows. Each case assigns its own values, so editing one stage never changes
                // another.
                case StageID.Stage011: _gold = "00400"; _silver = "00550"; _bronze = "00800"; break;
                case StageID.Stage012: _gold = "00450"; _silver = "00600"; _bronze = "00850"; break;
                case StageID.Stage013: _gold = "00450"; _silver = "00650"; _bronze = "00900"; break;
                case StageID.Stage014: _gold = "00500"; _silver = "00650"; _bronze = "00950"; break;
                case StageID.Stage015: _gold = "00500"; _silver = "00700"; _bronze = "01000"; break;
                case StageID.Stage016: _gold = "00400"; _silver = "00550"; _bronze = "00800"; break;
                case StageID.Stage017: _gold = "00450"; _silver = "00600"; _bronze = "00850"; break;
                case StageID.Stage018: _gold = "00500"; _silver = "00650"; _bronze = "00950"; break;
                case StageID.Stage019: _gold = "00500"; _silver = "00700"; _bronze = "00950"; break;
                case StageID.Stage020: _gold = "00400"; _silver = "00550"; _bronze = "00800"; break;
                case StageID.Stage021: _gold = "00450"; _silver = "00600"; _bronze = "00850"; break;
                case StageID.Stage022: _gold = "00450"; _silver = "00600"; _bronze = "00850"; break;
                case StageID.Stage023: _gold = "00500"; _silver = "00650"; _bronze = "00950"; break;
                // Keep new values five digits with leading zeros: "450" would sort after "00600"
                // as a string.
                case StageID.Stage024: _gold = "00500"; _silver = "00700"; _bronze = "01000"; break;
                case StageID.Stage025: _gold = "00400"; _silver = "00550"; _bronze = "00800"; break;
                case StageID.Stage026: _gold = "00450"; _silver = "00600"; _bronze = "00850"; break;
                case StageID.Stage027: _gold = "00450"; _silver = "00650"; _bronze = "00900"; break;
                case StageID.Stage028: _gold = "00500"; _silver = "00650"; _bronze = "00950"; break;
                case StageID.Stage029: _gold = "00500"; _silver = "00700"; _bronze = "01000"; break;
                case StageID.Stage030: _gold = "00450"; _silver = "00600"; _bronze = "00850"; break;
                case StageID.Stage031: _gold = "00450"; _silver = "00600"; _bronze = "00850"; break;
                case StageID.Stage032: _gold = "00450"; _silver = "00650"; _bronze = "00900"; break;
                case StageID.Stage033: _gold = "00500"; _silver = "00700"; _bronze = "00950"; break;
                case StageID.Stage034: _gold = "00500"; _silver = "00700"; _bronze = "01000"; break;
                case StageID.Stage035: _gold = "00400"; _silver = "00600"; _bronze = "00800"; break;
                case StageID.Stage036: _gold = "00450"; _silver = "00650"; _bronze = "00900"; break;
                case StageID.Stage037: _gold = "00450"; _silver = "00650"; _bronze = "00900"; break;
                case StageID.Stage038: _gold = "00500"; _silver = "00700"; _bronze = "00950"; break;
                case StageID.Stage039: _gold = "00450"; _silver = "00600"; _bronze = "00850"; break;
                case StageID.Stage040: _gold = "00400"; _silver = "00600"; _bronze = "00800"; break;
                case StageID.Stage041: _gold = "00450"; _silver = "00650"; _bronze = "00900"; break;
                case StageID.Stage042: _gold = "00500"; _silver = "00650"; _bronze = "00950"; break;
                case StageID.Stage043: _gold = "00500"; _silver = "00700"; _bronze = "01000"; break;
                case StageID.Stage044: _gold = "00400"; _silver = "00550"; _bronze = "00800"; break;
                case StageID.Stage045: _gold = "00450"; _silver = "00600"; _bronze = "00850"; break;
                case StageID.Stage046: _gold = "00450"; _silver = "00650"; _bronze = "00900"; break;
                case StageID.Stage047: _gold = "00500"; _silver = "00650"; _bronze = "00950"; break;
                case StageID.Stage048: _gold = "00550"; _silver = "00750"; _bronze = "01050"; break;
                case StageID.Stage049: _gold = "00400"; _silver = "00550"; _bronze = "00800"; break;
                case StageID.Stage050: _gold = "00450"; _silver = "00600"; _bronze = "00850"; break;
                case StageID.Stage051: _gold = "00450"; _silver = "00650"; _bronze = "00900"; break;
                case StageID.Stage052: _gold = "00500"; _silver = "00700"; _bronze = "00950"; break;
                case StageID.Stage053: _gold = "00400"; _silver = "00550"; _bronze = "00800"; break;
                case StageID.Stage054: _gold = "00450"; _silver = "00600"; _bronze = "00850"; break;
                case StageID.Stage055: _gold = "00450"; _silver = "00600"; _bronze = "00850"; break;
                case StageID.Stage056: _gold = "00500"; _silver = "00650"; _bronze = "00950"; break;
                case StageID.Stage057: _gold = "00500"; _silver = "00700"; _bronze = "01000"; break;
                case StageID.Stage058: _gold = "00400"; _silver = "00550"; _bronze = "00800"; break;
                case StageID.Stage059: _gold = "00450"; _silver = "00600"; _bronze = "00850"; break;
                case StageID.Stage060: _gold = "00450"; _silver = "00650"; _bronze = "00900"; break;
                case StageID.Stage061: _gold = "00500"; _silver = "00650"; _bronze = "00950"; break;
                case StageID.Stage062: _gold = "00500"; _silver = "00700"; _bronze = "01000"; break;
                case StageID.Stage063: _gold = "00450"; _silver = "00600"; _bronze = "00850"; break;
                case StageID.Stage064: _gold = "00450"; _silver = "00600"; _bronze = "00850"; break;
                case StageID.Stage065: _gold = "00450"; _silver = "00650"; _bronze = "00900"; break;
                case StageID.Stage066: _gold = "00500"; _silver = "00700"; _bronze = "01000"; break;
                case StageID.Stage067: _gold = "00500"; _silver = "00700"; _bronze = "01000"; break;
                case StageID.Stage068: _gold = "00400"; _silver = "00550"; _bronze = "00800"; break;
                // Stage069 and Stage074 pair silver 00600 with bronze 00900; they are the only
                // rows with a 300 gap whose silver is below 00700.
                case StageID.Stage069: _gold = "00450"; _silver = "00600"; _bronze = "00900"; break;
                case StageID.Stage070: _gold = "00450"; _silver = "00650"; _bronze = "00900"; break;
                case StageID.Stage071: _gold = "00500"; _silver = "00700"; _bronze = "00950"; break;
                case StageID.Stage072: _gold = "00450"; _silver = "00600"; _bronze = "00850"; break;
                // Stage073 repeats Stage006's row, 00400, 00600 and 00800, where both gaps are
                // exactly two seconds under MSSHH.
                case StageID.Stage073: _gold = "00400"; _silver = "00600"; _bronze = "00800"; break;
                case StageID.Stage074: _gold = "00450"; _silver = "00600"; _bronze = "00900"; break;
                case StageID.Stage075: _gold = "00500"; _silver = "00700"; _bronze = "00950"; break;
                case StageID.Stage076: _gold = "00500"; _silver = "00700"; _bronze = "01000"; break;
                case StageID.Stage077: _gold = "00400"; _silver = "00550"; _bronze = "00800"; break;
                case StageID.Stage078: _gold = "00450"; _silver = "00600"; _bronze = "00850"; break;
                case StageID.Stage079: _gold = "00450"; _silver = "00650"; _bronze = "00900"; break;
                case StageID.Stage080: _gold = "00500"; _silver = "00650"; _bronze = "00950"; break;
                case StageID.Stage081: _gold = "00500"; _silver = "00700"; _bronze = "01000"; break;
                case StageID.Stage082: _gold = "00400"; _silver = "00550"; _bronze = "00800"; break;
                case StageID.Stage083: _gold = "00450"; _silver = "00600"; _bronze = "00850"; break;
                case StageID.Stage084: _gold = "00500"; _silver = "00650"; _bronze = "00950"; break;
                case StageID.Stage085: _gold = "00500"; _silver = "00700"; _bronze = "00950"; break;
                case StageID.Stage086: _gold = "00400"; _silver = "00550"; _bronze = "00800"; break;
                case StageID.Stage087: _gold = "00450"; _silver = "00600"; _bronze = "00850"; break;
                case StageID.Stage088: _gold = "00450"; _silver = "00600"; _bronze = "00850"; break;
                case StageID.Stage089: _gold = "00500"; _silver = "00650"; _bronze = "00950"; break;
                case StageID.Stage090: _gold = "00500"; _silver = "00700"; _bronze = "01000"; break;
                case StageID.Stage091: _gold = "00400"; _silver = "00550"; _bronze = "00800"; break;
                case StageID.Stage092: _gold = "00450"; _silver = "00600"; _bronze = "00850"; break;
                case StageID.Stage093: _gold = "00450"; _silver = "00650"; _bronze = "00900"; break;
                case StageID.Stage094: _gold = "00500"; _silver = "00650"; _bronze = "00950"; break;
                case StageID.Stage095: _gold = "00500"; _silver = "00700"; _bronze = "01000"; break;
                // Stage096 has gold 00400 and bronze 00800, the lowest gold and the lowest bronze
                // any row has.
                case StageID.Stage096: _gold = "00400"; _silver = "00600"; _bronze = "00800"; break;
                case StageID.Stage097: _gold = "00450"; _silver = "00600"; _bronze = "00850"; break;
                case StageID.Stage098: _gold = "00450"; _silver = "00650"; _bronze = "00900"; break;
                // Stage099 is the last id with its own row; any id after it, or outside the listed
                // ones, takes the default.
                case StageID.Stage099: _gold = "00500"; _silver = "00700"; _bronze = "01000"; break;
                // This catches every id not listed above, including values cast from numbers
                // outside the enum.
                default:
                    // Each default is larger than any numbered row's value for the same medal:
                    // 01000 against the largest gold 00550, 01500 against 00750, and 02000 against
                    // 01050. Read as MSSHH, these are 10, 15 and 20 seconds.
                    _gold = "01000";
                    _silver = "01500";
                    _bronze = "02000";
                    break;
            }
        }
    }
}
