/*
 * Holds the free-text notes of an anesthetic chart as flat string properties: Note1 through
 * Note97, then FinalNotesDetails and PreanestheticNotes, 99 in all. The class has no logic. It
 * performs no validation, computes nothing, and does not link to the other chart classes.
 */
namespace BusinessObjects.Model.Chart
{
    /// <summary>
    /// Each property is an auto-implemented string that starts as null, not as an empty string.
    /// Callers that concatenate or measure these values must handle null themselves. Nothing in the
    /// class maps a note number to a meaning, so that mapping lives wherever Note1 through Note97
    /// are filled and read.
    /// </summary>
    public class AnestheticChartNoteDetail
    {
        /// <summary>
        /// The same plain get/set pattern repeats unchanged for every numbered note up to Note97.
        /// </summary>
        public string Note1
        {
            get; set;
        }
        public string Note2
        {
            get; set;
        }
        public string Note3
        {
            get; set;
        }
        public string Note4
        {
            get; set;
        }
        public string Note5
        {
            get; set;
        }
        public string Note6
        {
            get; set;
        }
        public string Note7
        {
            get; set;
        }
        public string Note8
        {
            get; set;
        }
        public string Note9
        {
            get; set;
        }
        public string Note10
        {
            get; set;
        }
        public string Note11
        {
            get; set;
        }
        public string Note12
        {
            get; set;
        }
        public string Note13
        {
            get; set;
        }
        public string Note14
        {
            get; set;
        }
        public string Note15
        {
            get; set;
        }
        public string Note16
        {
            get; set;
        }
        public string Note17
        {
            get; set;
        }
        public string Note18
        {
            get; set;
        }
        public string Note19
        {
            get; set;
        }
        public string Note20
        {
            get; set;
        }
        public string Note21
        {
            get; set;
        }
        public string Note22
        {
            get; set;
        }
        public string Note23
        {
            get; set;
        }
        public string Note24
        {
            get; set;
        }
        public string Note25
        {
            get; set;
        }
        public string Note26
        {
            get; set;
        }
        public string Note27
        {
            get; set;
        }
        public string Note28
        {
            get; set;
        }
        public string Note29
        {
            get; set;
        }
        public string Note30
        {
            get; set;
        }
        public string Note31
        {
            get; set;
        }
        public string Note32
        {
            get; set;
        }
        public string Note33
        {
            get; set;
        }
        public string Note34
        {
            get; set;
        }
        public string Note35
        {
            get; set;
        }
        public string Note36
        {
            get; set;
        }
        public string Note37
        {
            get; set;
        }
        public string Note38
        {
            get; set;
        }
        public string Note39
        {
            get; set;
        }
        public string Note40
        {
            get; set;
        }
        public string Note41
        {
            get; set;
        }
        public string Note42
        {
            get; set;
        }
        public string Note43
        {
            get; set;
        }
        public string Note44
        {
            get; set;
        }
        public string Note45
        {
            get; set;
        }
        public string Note46
        {
            get; set;
        }
        public string Note47
        {
            get; set;
        }
        public string Note48
        {
            get; set;
        }
        public string Note49
        {
            get; set;
        }
        public string Note50
        {
            get; set;
        }
        public string Note51
        {
            get; set;
        }
        public string Note52
        {
            get; set;
        }
        public string Note53
        {
            get; set;
        }
        public string Note54
        {
            get; set;
        }
        public string Note55
        {
            get; set;
        }
        public string Note56
        {
            get; set;
        }
        public string Note57
        {
            get; set;
        }
        public string Note58
        {
            get; set;
        }
        public string Note59
        {
            get; set;
        }
        public string Note60
        {
            get; set;
        }
        public string Note61
        {
            get; set;
        }
        public string Note62
        {
            get; set;
        }
        public string Note63
        {
            get; set;
        }
        public string Note64
        {
            get; set;
        }
        public string Note65
        {
            get; set;
        }
        public string Note66
        {
            get; set;
        }
        public string Note67
        {
            get; set;
        }
        public string Note68
        {
            get; set;
        }
        public string Note69
        {
            get; set;
        }
        public string Note70
        {
            get; set;
        }
        public string Note71
        {
            get; set;
        }
        public string Note72
        {
            get; set;
        }
        public string Note73
        {
            get; set;
        }
        public string Note74
        {
            get; set;
        }
        public string Note75
        {
            get; set;
        }
        public string Note76
        {
            get; set;
        }
        public string Note77
        {
            get; set;
        }
        public string Note78
        {
            get; set;
        }
        public string Note79
        {
            get; set;
        }
        public string Note80
        {
            get; set;
        }
        public string Note81
        {
            get; set;
        }
        public string Note82
        {
            get; set;
        }
        public string Note83
        {
            get; set;
        }
        public string Note84
        {
            get; set;
        }
        public string Note85
        {
            get; set;
        }
        public string Note86
        {
            get; set;
        }
        public string Note87
        {
            get; set;
        }
        public string Note88
        {
            get; set;
        }
        public string Note89
        {
            get; set;
        }
        public string Note90
        {
            get; set;
        }
        public string Note91
        {
            get; set;
        }
        public string Note92
        {
            get; set;
        }
        public string Note93
        {
            get; set;
        }
        public string Note94
        {
            get; set;
        }
        public string Note95
        {
            get; set;
        }
        public string Note96
        {
            get; set;
        }
        public string Note97
        {
            get; set;
        }
        /// <summary>
        /// FinalNotesDetails and PreanestheticNotes follow the numbered notes and are plain strings
        /// like the others, with no length or content rule enforced here.
        /// </summary>
        public string FinalNotesDetails
        {
            get; set;
        }
        public string PreanestheticNotes
        {
            get; set;
        }
    }
}
