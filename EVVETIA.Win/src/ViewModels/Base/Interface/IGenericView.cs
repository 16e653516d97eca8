/*
 * Contract for a view that can show a context object and a text message.
 */
using System;
using System.Data.SqlTypes;

namespace EVVETIA.Win.ViewModels.Base.Interface
{
    public interface IGenericView
    {
        void Display(Object context);
        void ShowMessage(string message);
    }
}
