namespace EVVETIA.Win.Views.Partial
{
	/// <summary>
	/// Borderless confirmation used around autosave: OK, and Cancel when asked for. It is the
	/// general confirmation (frmAllertConfirm) under the name the autosave callers use.
	/// </summary>
	public class frmAutosaveAllertConfirm : frmAllertConfirm
	{
		public frmAutosaveAllertConfirm(string header, string message, bool iscancelbuttonvisible = false)
			: base(header, message, iscancelbuttonvisible)
		{
			this.Name = "frmAutosaveAllertConfirm";
		}
	}
}
