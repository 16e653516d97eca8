namespace EVVETIA.Objects.Constants
{
    /// <summary>
    /// Code lists kept by the Master service, sent as the "type" of a master list request.
    /// </summary>
    public enum CodeMasterType
    {
        Country = 1
    }
}
