using System;

namespace EVVETIA.Win.ViewModels.Base.Args
{
    /// <summary>
    /// What the file viewer (_ViewFile) is shown: the image to show (a path inside the program,
    /// starting with "/", e.g. "/Images/a.png") and the screen it was opened from, which its Back
    /// button returns to (e.g. "MedicalHistory", "Recheck").
    /// </summary>
    public class ViewFileEventArgs : EventArgs
    {
        public string File { get; set; }
        public string Sender { get; set; }
    }
}
