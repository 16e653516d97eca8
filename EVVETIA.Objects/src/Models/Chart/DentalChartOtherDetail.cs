/*
 * Holds one row of per-tooth values as a flat data object with no behaviour beyond its
 * constructor. Four row-level properties describe the row, and nine properties per tooth carry its
 * values for 42 teeth numbered 101–110, 201–210, 301–311 and 401–411. The constructor fills the
 * row's field code, type and display priority and leaves every per-tooth property at its default.
 * There is no indexer or collection of teeth, so each tooth's data is reached only through its own
 * named members. The using directive is needed for the List properties that hold each tooth's
 * DiagProcDetails.
 */
using System.Collections.Generic;

namespace EVVETIA.Objects.Models.Chart
{
    /// <summary>
    /// Each tooth has the same nine members: ValueID, ValueCode, ValueName, Value, Value2,
    /// Value2ID, Value2Code, Value2Name and DiagProcDetails. That gives 42 × 9 = 378 per-tooth
    /// properties, plus the four row-level ones, for 382 in all. A tooth's members are not declared
    /// together: Tooth101's nine appear in seven separate places. Adding or renaming a tooth
    /// therefore means editing every block to keep its set of nine complete.
    /// </summary>
    public class DentalChartOtherDetail
    {
        /// <summary>
        /// Not set by the constructor, so it starts false, and nothing in this class reads or
        /// changes it afterwards.
        /// </summary>
        public bool Flag { get; set; }
        /// <summary>
        /// Taken from the constructor's third argument and stored unchanged. Any int is accepted,
        /// including zero or negative values, because there is no range check.
        /// </summary>
        public int RowDisplayPriority { get; set; }
        /// <summary>
        /// Set from the constructor's first argument. A null or empty code is stored as given,
        /// since the constructor does no validation.
        /// </summary>
        public string FieldCode { get; set; }
        /// <summary>
        /// Holds the Constants.OtherDetailType value passed to the constructor. As with any C#
        /// enum, an int cast to that type is stored even if it matches no named member.
        /// </summary>
        public Constants.OtherDetailType FieldType { get; set; }
        /// <summary>
        /// First integer value slot for teeth 101 to 110. An int defaults to 0, so a slot that was
        /// never filled reads 0 rather than null, and the class cannot tell an unset slot from a
        /// stored 0.
        /// </summary>
        public int Tooth101ValueID { get; set; }
        public int Tooth102ValueID { get; set; }
        public int Tooth103ValueID { get; set; }
        public int Tooth104ValueID { get; set; }
        public int Tooth105ValueID { get; set; }
        public int Tooth106ValueID { get; set; }
        public int Tooth107ValueID { get; set; }
        public int Tooth108ValueID { get; set; }
        public int Tooth109ValueID { get; set; }
        public int Tooth110ValueID { get; set; }
        /// <summary>
        /// Code and name strings paired with each ValueID above, one pair per tooth from 101 to
        /// 110. Both stay null until assigned, and nothing here keeps them consistent with the
        /// matching ID.
        /// </summary>
        public string Tooth101ValueCode { get; set; }
        public string Tooth101ValueName { get; set; }
        public string Tooth102ValueCode { get; set; }
        public string Tooth102ValueName { get; set; }
        public string Tooth103ValueCode { get; set; }
        public string Tooth103ValueName { get; set; }
        public string Tooth104ValueCode { get; set; }
        public string Tooth104ValueName { get; set; }
        public string Tooth105ValueCode { get; set; }
        public string Tooth105ValueName { get; set; }
        public string Tooth106ValueCode { get; set; }
        public string Tooth106ValueName { get; set; }
        public string Tooth107ValueCode { get; set; }
        public string Tooth107ValueName { get; set; }
        public string Tooth108ValueCode { get; set; }
        public string Tooth108ValueName { get; set; }
        public string Tooth109ValueCode { get; set; }
        public string Tooth109ValueName { get; set; }
        public string Tooth110ValueCode { get; set; }
        public string Tooth110ValueName { get; set; }
        /// <summary>
        /// Second free-text value for teeth 110 down to 101. These are declared in descending
        /// order, unlike the ascending ID blocks; order has no effect on behaviour, but searching
        /// by name is more reliable than scanning by position.
        /// </summary>
        public string Tooth110Value2 { get; set; }
        public string Tooth109Value2 { get; set; }
        public string Tooth108Value2 { get; set; }
        public string Tooth107Value2 { get; set; }
        public string Tooth106Value2 { get; set; }
        public string Tooth105Value2 { get; set; }
        public string Tooth104Value2 { get; set; }
        public string Tooth103Value2 { get; set; }
        public string Tooth102Value2 { get; set; }
        public string Tooth101Value2 { get; set; }
        /// <summary>
        /// First free-text value for the same ten teeth, also in descending order. It is
        /// independent of the ValueID, ValueCode and ValueName properties, so any agreement between
        /// them depends on whatever fills the row.
        /// </summary>
        public string Tooth110Value { get; set; }
        public string Tooth109Value { get; set; }
        public string Tooth108Value { get; set; }
        public string Tooth107Value { get; set; }
        public string Tooth106Value { get; set; }
        public string Tooth105Value { get; set; }
        public string Tooth104Value { get; set; }
        public string Tooth103Value { get; set; }
        public string Tooth102Value { get; set; }
        public string Tooth101Value { get; set; }
        /// <summary>
        /// Second free-text value for teeth 210 down to 201. The 200 range stops at 210, one tooth
        /// fewer than the 300 and 400 ranges.
        /// </summary>
        public string Tooth210Value2 { get; set; }
        public string Tooth209Value2 { get; set; }
        public string Tooth208Value2 { get; set; }
        public string Tooth207Value2 { get; set; }
        public string Tooth206Value2 { get; set; }
        public string Tooth205Value2 { get; set; }
        public string Tooth204Value2 { get; set; }
        public string Tooth203Value2 { get; set; }
        public string Tooth202Value2 { get; set; }
        public string Tooth201Value2 { get; set; }
        /// <summary>
        /// First free-text value for teeth 210 down to 201, null until assigned.
        /// </summary>
        public string Tooth210Value { get; set; }
        public string Tooth209Value { get; set; }
        public string Tooth208Value { get; set; }
        public string Tooth207Value { get; set; }
        public string Tooth206Value { get; set; }
        public string Tooth205Value { get; set; }
        public string Tooth204Value { get; set; }
        public string Tooth203Value { get; set; }
        public string Tooth202Value { get; set; }
        public string Tooth201Value { get; set; }
        /// <summary>
        /// Second free-text value for teeth 311 down to 301. The 300 and 400 ranges each have
        /// eleven teeth, so a mapping written for ten per range would miss Tooth311 and Tooth411.
        /// </summary>
        public string Tooth311Value2 { get; set; }
        public string Tooth310Value2 { get; set; }
        public string Tooth309Value2 { get; set; }
        public string Tooth308Value2 { get; set; }
        public string Tooth307Value2 { get; set; }
        public string Tooth306Value2 { get; set; }
        public string Tooth305Value2 { get; set; }
        public string Tooth304Value2 { get; set; }
        public string Tooth303Value2 { get; set; }
        public string Tooth302Value2 { get; set; }
        public string Tooth301Value2 { get; set; }
        /// <summary>
        /// First free-text value for teeth 311 down to 301.
        /// </summary>
        public string Tooth311Value { get; set; }
        public string Tooth310Value { get; set; }
        public string Tooth309Value { get; set; }
        public string Tooth308Value { get; set; }
        public string Tooth307Value { get; set; }
        public string Tooth306Value { get; set; }
        public string Tooth305Value { get; set; }
        public string Tooth304Value { get; set; }
        public string Tooth303Value { get; set; }
        public string Tooth302Value { get; set; }
        public string Tooth301Value { get; set; }
        /// <summary>
        /// Second free-text value for teeth 411 down to 401.
        /// </summary>
        public string Tooth411Value2 { get; set; }
        public string Tooth410Value2 { get; set; }
        public string Tooth409Value2 { get; set; }
        public string Tooth408Value2 { get; set; }
        public string Tooth407Value2 { get; set; }
        public string Tooth406Value2 { get; set; }
        public string Tooth405Value2 { get; set; }
        public string Tooth404Value2 { get; set; }
        public string Tooth403Value2 { get; set; }
        public string Tooth402Value2 { get; set; }
        public string Tooth401Value2 { get; set; }
        /// <summary>
        /// First free-text value for teeth 411 down to 401. This ends the Value and Value2 string
        /// blocks, which together cover all 42 teeth.
        /// </summary>
        public string Tooth411Value { get; set; }
        public string Tooth410Value { get; set; }
        public string Tooth409Value { get; set; }
        public string Tooth408Value { get; set; }
        public string Tooth407Value { get; set; }
        public string Tooth406Value { get; set; }
        public string Tooth405Value { get; set; }
        public string Tooth404Value { get; set; }
        public string Tooth403Value { get; set; }
        public string Tooth402Value { get; set; }
        public string Tooth401Value { get; set; }
        /// <summary>
        /// Integer ID for the second value of teeth 101 to 110, defaulting to 0 like the
        /// first-value IDs. It is separate from the free-text Value2 string of the same tooth.
        /// </summary>
        public int Tooth101Value2ID { get; set; }
        public int Tooth102Value2ID { get; set; }
        public int Tooth103Value2ID { get; set; }
        public int Tooth104Value2ID { get; set; }
        public int Tooth105Value2ID { get; set; }
        public int Tooth106Value2ID { get; set; }
        public int Tooth107Value2ID { get; set; }
        public int Tooth108Value2ID { get; set; }
        public int Tooth109Value2ID { get; set; }
        public int Tooth110Value2ID { get; set; }
        /// <summary>
        /// Code and name strings for the second value of teeth 101 to 110, one pair per tooth. They
        /// are linked to the Value2ID block above only by naming.
        /// </summary>
        public string Tooth101Value2Code { get; set; }
        public string Tooth101Value2Name { get; set; }
        public string Tooth102Value2Code { get; set; }
        public string Tooth102Value2Name { get; set; }
        public string Tooth103Value2Code { get; set; }
        public string Tooth103Value2Name { get; set; }
        public string Tooth104Value2Code { get; set; }
        public string Tooth104Value2Name { get; set; }
        public string Tooth105Value2Code { get; set; }
        public string Tooth105Value2Name { get; set; }
        public string Tooth106Value2Code { get; set; }
        public string Tooth106Value2Name { get; set; }
        public string Tooth107Value2Code { get; set; }
        public string Tooth107Value2Name { get; set; }
        public string Tooth108Value2Code { get; set; }
        public string Tooth108Value2Name { get; set; }
        public string Tooth109Value2Code { get; set; }
        public string Tooth109Value2Name { get; set; }
        public string Tooth110Value2Code { get; set; }
        public string Tooth110Value2Name { get; set; }
        /// <summary>
        /// Second-value IDs for teeth 201 to 210, each 0 until assigned.
        /// </summary>
        public int Tooth201Value2ID { get; set; }
        public int Tooth202Value2ID { get; set; }
        public int Tooth203Value2ID { get; set; }
        public int Tooth204Value2ID { get; set; }
        public int Tooth205Value2ID { get; set; }
        public int Tooth206Value2ID { get; set; }
        public int Tooth207Value2ID { get; set; }
        public int Tooth208Value2ID { get; set; }
        public int Tooth209Value2ID { get; set; }
        public int Tooth210Value2ID { get; set; }
        /// <summary>
        /// Second-value code and name pairs for teeth 201 to 210, null until assigned.
        /// </summary>
        public string Tooth201Value2Code { get; set; }
        public string Tooth201Value2Name { get; set; }
        public string Tooth202Value2Code { get; set; }
        public string Tooth202Value2Name { get; set; }
        public string Tooth203Value2Code { get; set; }
        public string Tooth203Value2Name { get; set; }
        public string Tooth204Value2Code { get; set; }
        public string Tooth204Value2Name { get; set; }
        public string Tooth205Value2Code { get; set; }
        public string Tooth205Value2Name { get; set; }
        public string Tooth206Value2Code { get; set; }
        public string Tooth206Value2Name { get; set; }
        public string Tooth207Value2Code { get; set; }
        public string Tooth207Value2Name { get; set; }
        public string Tooth208Value2Code { get; set; }
        public string Tooth208Value2Name { get; set; }
        public string Tooth209Value2Code { get; set; }
        public string Tooth209Value2Name { get; set; }
        public string Tooth210Value2Code { get; set; }
        public string Tooth210Value2Name { get; set; }
        /// <summary>
        /// Second-value IDs for teeth 301 to 311, eleven entries in all.
        /// </summary>
        public int Tooth301Value2ID { get; set; }
        public int Tooth302Value2ID { get; set; }
        public int Tooth303Value2ID { get; set; }
        public int Tooth304Value2ID { get; set; }
        public int Tooth305Value2ID { get; set; }
        public int Tooth306Value2ID { get; set; }
        public int Tooth307Value2ID { get; set; }
        public int Tooth308Value2ID { get; set; }
        public int Tooth309Value2ID { get; set; }
        public int Tooth310Value2ID { get; set; }
        public int Tooth311Value2ID { get; set; }
        /// <summary>
        /// Second-value code and name pairs for teeth 301 to 311.
        /// </summary>
        public string Tooth301Value2Code { get; set; }
        public string Tooth301Value2Name { get; set; }
        public string Tooth302Value2Code { get; set; }
        public string Tooth302Value2Name { get; set; }
        public string Tooth303Value2Code { get; set; }
        public string Tooth303Value2Name { get; set; }
        public string Tooth304Value2Code { get; set; }
        public string Tooth304Value2Name { get; set; }
        public string Tooth305Value2Code { get; set; }
        public string Tooth305Value2Name { get; set; }
        public string Tooth306Value2Code { get; set; }
        public string Tooth306Value2Name { get; set; }
        public string Tooth307Value2Code { get; set; }
        public string Tooth307Value2Name { get; set; }
        public string Tooth308Value2Code { get; set; }
        public string Tooth308Value2Name { get; set; }
        public string Tooth309Value2Code { get; set; }
        public string Tooth309Value2Name { get; set; }
        public string Tooth310Value2Code { get; set; }
        public string Tooth310Value2Name { get; set; }
        public string Tooth311Value2Code { get; set; }
        public string Tooth311Value2Name { get; set; }
        /// <summary>
        /// Second-value IDs for teeth 401 to 411, eleven entries in all.
        /// </summary>
        public int Tooth401Value2ID { get; set; }
        public int Tooth402Value2ID { get; set; }
        public int Tooth403Value2ID { get; set; }
        public int Tooth404Value2ID { get; set; }
        public int Tooth405Value2ID { get; set; }
        public int Tooth406Value2ID { get; set; }
        public int Tooth407Value2ID { get; set; }
        public int Tooth408Value2ID { get; set; }
        public int Tooth409Value2ID { get; set; }
        public int Tooth410Value2ID { get; set; }
        public int Tooth411Value2ID { get; set; }
        /// <summary>
        /// Second-value code and name pairs for teeth 401 to 411. This completes the Value2 ID,
        /// code and name triple for all 42 teeth.
        /// </summary>
        public string Tooth401Value2Code { get; set; }
        public string Tooth401Value2Name { get; set; }
        public string Tooth402Value2Code { get; set; }
        public string Tooth402Value2Name { get; set; }
        public string Tooth403Value2Code { get; set; }
        public string Tooth403Value2Name { get; set; }
        public string Tooth404Value2Code { get; set; }
        public string Tooth404Value2Name { get; set; }
        public string Tooth405Value2Code { get; set; }
        public string Tooth405Value2Name { get; set; }
        public string Tooth406Value2Code { get; set; }
        public string Tooth406Value2Name { get; set; }
        public string Tooth407Value2Code { get; set; }
        public string Tooth407Value2Name { get; set; }
        public string Tooth408Value2Code { get; set; }
        public string Tooth408Value2Name { get; set; }
        public string Tooth409Value2Code { get; set; }
        public string Tooth409Value2Name { get; set; }
        public string Tooth410Value2Code { get; set; }
        public string Tooth410Value2Name { get; set; }
        public string Tooth411Value2Code { get; set; }
        public string Tooth411Value2Name { get; set; }
        /// <summary>
        /// Per-tooth lists of DentalChartDiagProcDetail for teeth 101 to 110. The constructor does
        /// not create them, so each list is null on a new instance. Calling Add or enumerating one
        /// before a list is assigned throws a NullReferenceException.
        /// </summary>
        public List<DentalChartDiagProcDetail> Tooth101DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth102DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth103DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth104DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth105DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth106DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth107DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth108DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth109DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth110DiagProcDetails { get; set; }
        /// <summary>
        /// First-value IDs for teeth 201 to 210. In the 100 range the first-value members open the
        /// class, but for the 200 to 400 ranges the first-value ID, code, name and list blocks come
        /// after the second-value blocks.
        /// </summary>
        public int Tooth201ValueID { get; set; }
        public int Tooth202ValueID { get; set; }
        public int Tooth203ValueID { get; set; }
        public int Tooth204ValueID { get; set; }
        public int Tooth205ValueID { get; set; }
        public int Tooth206ValueID { get; set; }
        public int Tooth207ValueID { get; set; }
        public int Tooth208ValueID { get; set; }
        public int Tooth209ValueID { get; set; }
        public int Tooth210ValueID { get; set; }
        /// <summary>
        /// First-value code and name pairs for teeth 201 to 210.
        /// </summary>
        public string Tooth201ValueCode { get; set; }
        public string Tooth201ValueName { get; set; }
        public string Tooth202ValueCode { get; set; }
        public string Tooth202ValueName { get; set; }
        public string Tooth203ValueCode { get; set; }
        public string Tooth203ValueName { get; set; }
        public string Tooth204ValueCode { get; set; }
        public string Tooth204ValueName { get; set; }
        public string Tooth205ValueCode { get; set; }
        public string Tooth205ValueName { get; set; }
        public string Tooth206ValueCode { get; set; }
        public string Tooth206ValueName { get; set; }
        public string Tooth207ValueCode { get; set; }
        public string Tooth207ValueName { get; set; }
        public string Tooth208ValueCode { get; set; }
        public string Tooth208ValueName { get; set; }
        public string Tooth209ValueCode { get; set; }
        public string Tooth209ValueName { get; set; }
        public string Tooth210ValueCode { get; set; }
        public string Tooth210ValueName { get; set; }
        /// <summary>
        /// Detail lists for teeth 201 to 210, null until assigned, as in the 100 range.
        /// </summary>
        public List<DentalChartDiagProcDetail> Tooth201DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth202DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth203DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth204DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth205DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth206DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth207DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth208DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth209DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth210DiagProcDetails { get; set; }
        /// <summary>
        /// First-value IDs for teeth 301 to 311.
        /// </summary>
        public int Tooth301ValueID { get; set; }
        public int Tooth302ValueID { get; set; }
        public int Tooth303ValueID { get; set; }
        public int Tooth304ValueID { get; set; }
        public int Tooth305ValueID { get; set; }
        public int Tooth306ValueID { get; set; }
        public int Tooth307ValueID { get; set; }
        public int Tooth308ValueID { get; set; }
        public int Tooth309ValueID { get; set; }
        public int Tooth310ValueID { get; set; }
        public int Tooth311ValueID { get; set; }
        /// <summary>
        /// First-value code and name pairs for teeth 301 to 311.
        /// </summary>
        public string Tooth301ValueCode { get; set; }
        public string Tooth301ValueName { get; set; }
        public string Tooth302ValueCode { get; set; }
        public string Tooth302ValueName { get; set; }
        public string Tooth303ValueCode { get; set; }
        public string Tooth303ValueName { get; set; }
        public string Tooth304ValueCode { get; set; }
        public string Tooth304ValueName { get; set; }
        public string Tooth305ValueCode { get; set; }
        public string Tooth305ValueName { get; set; }
        public string Tooth306ValueCode { get; set; }
        public string Tooth306ValueName { get; set; }
        public string Tooth307ValueCode { get; set; }
        public string Tooth307ValueName { get; set; }
        public string Tooth308ValueCode { get; set; }
        public string Tooth308ValueName { get; set; }
        public string Tooth309ValueCode { get; set; }
        public string Tooth309ValueName { get; set; }
        public string Tooth310ValueCode { get; set; }
        public string Tooth310ValueName { get; set; }
        public string Tooth311ValueCode { get; set; }
        public string Tooth311ValueName { get; set; }
        /// <summary>
        /// Detail lists for teeth 301 to 311. Tooth311DiagProcDetails exists here, while the 100
        /// and 200 ranges have no eleventh list.
        /// </summary>
        public List<DentalChartDiagProcDetail> Tooth301DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth302DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth303DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth304DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth305DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth306DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth307DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth308DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth309DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth310DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth311DiagProcDetails { get; set; }
        /// <summary>
        /// First-value IDs for teeth 401 to 411.
        /// </summary>
        public int Tooth401ValueID { get; set; }
        public int Tooth402ValueID { get; set; }
        public int Tooth403ValueID { get; set; }
        public int Tooth404ValueID { get; set; }
        public int Tooth405ValueID { get; set; }
        public int Tooth406ValueID { get; set; }
        public int Tooth407ValueID { get; set; }
        public int Tooth408ValueID { get; set; }
        public int Tooth409ValueID { get; set; }
        public int Tooth410ValueID { get; set; }
        public int Tooth411ValueID { get; set; }
        /// <summary>
        /// First-value code and name pairs for teeth 401 to 411.
        /// </summary>
        public string Tooth401ValueCode { get; set; }
        public string Tooth401ValueName { get; set; }
        public string Tooth402ValueCode { get; set; }
        public string Tooth402ValueName { get; set; }
        public string Tooth403ValueCode { get; set; }
        public string Tooth403ValueName { get; set; }
        public string Tooth404ValueCode { get; set; }
        public string Tooth404ValueName { get; set; }
        public string Tooth405ValueCode { get; set; }
        public string Tooth405ValueName { get; set; }
        public string Tooth406ValueCode { get; set; }
        public string Tooth406ValueName { get; set; }
        public string Tooth407ValueCode { get; set; }
        public string Tooth407ValueName { get; set; }
        public string Tooth408ValueCode { get; set; }
        public string Tooth408ValueName { get; set; }
        public string Tooth409ValueCode { get; set; }
        public string Tooth409ValueName { get; set; }
        public string Tooth410ValueCode { get; set; }
        public string Tooth410ValueName { get; set; }
        public string Tooth411ValueCode { get; set; }
        public string Tooth411ValueName { get; set; }
        /// <summary>
        /// Detail lists for teeth 401 to 411, the last per-tooth block. On a new instance all 42
        /// lists are null.
        /// </summary>
        public List<DentalChartDiagProcDetail> Tooth401DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth402DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth403DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth404DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth405DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth406DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth407DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth408DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth409DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth410DiagProcDetails { get; set; }
        public List<DentalChartDiagProcDetail> Tooth411DiagProcDetails { get; set; }

        /// <summary>
        /// This is the only constructor, so every instance must be created with these three
        /// arguments. It stores them and leaves the other 379 properties at their defaults: Flag is
        /// false, the 84 int IDs are 0, the 252 strings are null and the 42 lists are null. For
        /// example, new DentalChartOtherDetail("X", t, 5) yields FieldCode "X", FieldType t,
        /// RowDisplayPriority 5, Tooth101ValueID 0 and a null Tooth411DiagProcDetails.
        /// </summary>
        public DentalChartOtherDetail(string fieldCode, Constants.OtherDetailType type, int rowDisplayPriority) 
        {
            // The three assignments touch independent auto-properties, so their order does not
            // matter. None of them copies or checks its argument.
            this.FieldCode = fieldCode;
            // The parameter is named type, but it fills FieldType, the only row-level property
            // whose name differs from its parameter's.
            this.FieldType = type;
            // A priority is stored even when it equals another row's, since the class itself never
            // compares rows.
            this.RowDisplayPriority = rowDisplayPriority;
        }
    }
}
