/*
 * Recolors the XML markup of a tooth chart for one tooth and runs the chart's
 * add-diagnosis/procedure popup. fillToothColor finds the color detail whose ID matches a
 * diagnosis/procedure ID and writes its crown, root and outline colors into elements whose id is
 * the tooth ID plus a suffix. It records outline colors in a caller-owned list, so a tooth already
 * outlined "Red" keeps that outline on later calls. The popup commands are created lazily and
 * cached. Closing the popup resets its fields and re-enables the main window. A category loader
 * fetches diagnosis or procedure categories and puts an "ALL" entry first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Helpers;
using System.Xml.Serialization;
using System.Xml;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Objects.Constants;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.Views.Partial.Chart;
using System.Xml.Xsl;
using EVVETIA.Win.Views;
using EVVETIA.Win.Commands;

namespace EVVETIA.Win.ViewModels.Chart
{
    public partial class AddDentalChartViewModel : GenericFormViewModel
    {
        
        /// <summary>
        /// Changes xmlDocument in place and returns the same instance. Crown, root and outline
        /// colors all come from the first entry in lstProcColors whose ID equals DiagProcID; when
        /// there is no such entry, nothing is written. toothColor is passed by ref and shared
        /// across calls. It accumulates outline records per tooth and decides whether an earlier
        /// "Red" outline overrides a new color. dentitionType only gates the final overlay pass.
        /// </summary>
        private XmlDocument fillToothColor(List<DiagnosisProcedureColorDetail> lstProcColors, Guid DiagProcID, string toothID, XmlDocument xmlDocument, int dentitionType, ref List<ToothColor> toothColor)
        {
            try
            {

                #region crown
                // Builds the XPath by concatenation and matches any element in the document, at
                // any depth, with that id. For example, toothID "18" selects elements with
                // id="18_crown".
                var temp_crown_nodes = xmlDocument.DocumentElement.SelectNodes("//*[@id='" + toothID + "_crown']");

                if (temp_crown_nodes != null)
                {
                    foreach (XmlElement elem in temp_crown_nodes)
                    {
                        // A fill attribute on the matched element itself takes precedence. Only
                        // when it is absent does the code descend into that element's path
                        // elements.
                        XmlNode fill = elem.Attributes.GetNamedItem("fill");

                        if (fill == null)
                        {
                            // GetElementsByTagName returns every descendant element named path at
                            // any depth, not just direct children.
                            var subNodeList = elem.GetElementsByTagName("path");

                            for (int i = 0; i < subNodeList.Count; i++)
                            {
                                fill = subNodeList.Item(i).Attributes.GetNamedItem("fill");
                                DiagnosisProcedureColorDetail crown_code = lstProcColors.FirstOrDefault(x => x.ID == DiagProcID);

                                // Paths without a fill attribute are skipped, and no attribute is
                                // added. An empty code or the literal "None" also leaves the
                                // existing fill untouched.
                                if (fill != null && crown_code != null && !string.IsNullOrEmpty(crown_code.CrownColorCode) && crown_code.CrownColorCode != "None")
                                {
                                    fill.Value = crown_code.CrownColorCode;
                                }
                            }
                        }
                        else if (fill != null)
                        {
                            DiagnosisProcedureColorDetail crown_code = lstProcColors.FirstOrDefault(x => x.ID == DiagProcID);

                            if (crown_code != null && !string.IsNullOrEmpty(crown_code.CrownColorCode) && crown_code.CrownColorCode != "None")
                            {
                                fill.Value = crown_code.CrownColorCode;
                            }
                        }
                    }
                }
                #endregion

                #region root
                // Mirrors the crown pass on elements with id "<tooth>_root", writing RootColorCode
                // with the same "None" and empty-code rules.
                var temp_root_nodes = xmlDocument.DocumentElement.SelectNodes("//*[@id='" + toothID + "_root']");

                if (temp_crown_nodes != null)
                {
                    foreach (XmlElement elem in temp_root_nodes)
                    {
                        XmlNode fill = elem.Attributes.GetNamedItem("fill");
                        if (fill == null)
                        {
                            var subNodeList = elem.GetElementsByTagName("path");

                            for (int i = 0; i < subNodeList.Count; i++)
                            {
                                fill = subNodeList.Item(i).Attributes.GetNamedItem("fill");
                                DiagnosisProcedureColorDetail root_code = lstProcColors.FirstOrDefault(x => x.ID == DiagProcID);

                                if (fill != null && root_code != null && !string.IsNullOrEmpty(root_code.RootColorCode) && root_code.RootColorCode != "None")
                                {
                                    fill.Value = root_code.RootColorCode;
                                }
                            }
                        }
                        else if (fill != null)
                        {
                            DiagnosisProcedureColorDetail root_code = lstProcColors.FirstOrDefault(x => x.ID == DiagProcID);

                            if (root_code != null && !string.IsNullOrEmpty(root_code.RootColorCode) && root_code.RootColorCode != "None")
                            {
                                fill.Value = root_code.RootColorCode;
                            }
                        }
                    }
                }

                #endregion

                #region outline
                // Outlines are colored through the stroke attribute rather than fill, and
                // stroke-width is read alongside so red outlines can be thickened.
                var temp_outline_nodes = xmlDocument.DocumentElement.SelectNodes("//*[@id='" + toothID + "_outline']");

                if (temp_crown_nodes != null)
                {
                    foreach (XmlElement elem in temp_outline_nodes)
                    {
                        XmlNode stroke = elem.Attributes.GetNamedItem("stroke");
                        XmlNode stroke_width = elem.Attributes.GetNamedItem("stroke-width");

                        // The element has no stroke of its own, so each descendant path that has
                        // one is recolored. stroke_width is then read from that path. If the path
                        // lacks stroke-width, the width is set on the outer element instead.
                        if (stroke == null)
                        {
                            var subNodeList = elem.GetElementsByTagName("path");

                            for (int i = 0; i < subNodeList.Count; i++)
                            {
                                stroke = subNodeList.Item(i).Attributes.GetNamedItem("stroke");
                                stroke_width = subNodeList.Item(i).Attributes.GetNamedItem("stroke-width");

                                if (stroke != null)
                                {
                                    DiagnosisProcedureColorDetail outline_code = lstProcColors.FirstOrDefault(x => x.ID == DiagProcID);

                                    // Unlike crown and root, only an empty code is excluded here.
                                    // Any other non-empty outline code, including "None", is
                                    // written to the stroke.
                                    if (outline_code != null && !string.IsNullOrEmpty(outline_code.OutlineColorCode))
                                    {
                                        // Looks for an earlier record of this tooth with color
                                        // "Red" in the shared list. Such a record forces the
                                        // outline to stay red, whatever this call's outline code
                                        // is.
                                        var restricted_teeth = toothColor.FirstOrDefault(x => x.Tooth == toothID && x.Color == "Red");

                                        if(restricted_teeth == null)
                                        {
                                            // Each write appends a record, so a tooth can collect
                                            // several entries. Example: call 1 for tooth "18" with
                                            // "Red" writes Red and adds {18, Red}. Call 2 with
                                            // "Blue" finds that record, writes Red again and adds
                                            // nothing.
                                            stroke.Value = outline_code.OutlineColorCode;
                                            toothColor.Add(new ToothColor { Tooth = toothID, Color = outline_code.OutlineColorCode });

                                            // A red outline gets stroke-width 1.85. The existing
                                            // attribute is updated, or the attribute is set on the
                                            // matched element.
                                            if (outline_code.OutlineColorCode == "Red")
                                            {
                                                if (stroke_width != null)
                                                {
                                                    stroke_width.Value = "1.85";
                                                }
                                                else
                                                {
                                                    elem.SetAttribute("stroke-width", "1.85");
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // restricted_teeth was found by its Color being "Red",
                                            // so this writes Red and the following check always
                                            // passes.
                                            stroke.Value = restricted_teeth.Color;
                                            if (restricted_teeth.Color == "Red")
                                            {
                                                if (stroke_width != null)
                                                {
                                                    stroke_width.Value = "1.85";
                                                }
                                                else
                                                {
                                                    elem.SetAttribute("stroke-width", "1.85");
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (stroke != null)
                        {
                            // Handles an element that carries its own stroke, with the same
                            // red-override and width rules as the path branch above.
                            DiagnosisProcedureColorDetail outline_code = lstProcColors.FirstOrDefault(x => x.ID == DiagProcID);

                            if (outline_code != null && !string.IsNullOrEmpty(outline_code.OutlineColorCode))
                            {
                                var restricted_teeth = toothColor.FirstOrDefault(x => x.Tooth == toothID && x.Color == "Red");

                                if (restricted_teeth == null)
                                {
                                    stroke.Value = outline_code.OutlineColorCode;
                                    toothColor.Add(new ToothColor { Tooth = toothID, Color = outline_code.OutlineColorCode });

                                    if (outline_code.OutlineColorCode == "Red")
                                    {
                                        if (stroke_width != null)
                                        {
                                            stroke_width.Value = "1.85";
                                        }
                                        else
                                        {
                                            elem.SetAttribute("stroke-width", "1.85");
                                        }
                                    }
                                }
                                else
                                {
                                    stroke.Value = restricted_teeth.Color;
                                    if (restricted_teeth.Color == "Red")
                                    {
                                        if (stroke_width != null)
                                        {
                                            stroke_width.Value = "1.85";
                                        }
                                        else
                                        {
                                            elem.SetAttribute("stroke-width", "1.85");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion

                // The overlay pass runs only for permanent dentition. It selects the same "_crown"
                // elements and writes CrownColorCode under the same "None" and empty-code rules.
                if (dentitionType == (int)DentitionType.Permanent)
                {

                    #region OVERLAY
                    var temp_overlay_nodes = xmlDocument.DocumentElement.SelectNodes("//*[@id='" + toothID + "_crown']");

                    if (temp_overlay_nodes != null)
                    {
                        foreach (XmlElement elem in temp_overlay_nodes)
                        {
                            XmlNode overlayColor = elem.Attributes.GetNamedItem("fill");

                            if (overlayColor == null)
                            {
                                var subNodeList = elem.GetElementsByTagName("path");

                                for (int i = 0; i < subNodeList.Count; i++)
                                {
                                    overlayColor = subNodeList.Item(i).Attributes.GetNamedItem("fill");
                                    DiagnosisProcedureColorDetail overlay_code = lstProcColors.FirstOrDefault(x => x.ID == DiagProcID);

                                    if (overlayColor != null && overlay_code != null && !string.IsNullOrEmpty(overlay_code.CrownColorCode) && overlay_code.CrownColorCode != "None")
                                    {
                                        overlayColor.Value = overlay_code.CrownColorCode;
                                    }
                                }
                            }
                            else if (overlayColor != null)
                            {
                                DiagnosisProcedureColorDetail overlay_code = lstProcColors.FirstOrDefault(x => x.ID == DiagProcID);

                                if (overlay_code != null && !string.IsNullOrEmpty(overlay_code.CrownColorCode) && overlay_code.CrownColorCode != "None")
                                {
                                    overlayColor.Value = overlay_code.CrownColorCode;
                                }
                            }
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception with only the message text. The original
                // exception type and stack trace are not carried over.
                throw new Exception(ex.Message);
            }
            // Returns the same document that was passed in, with its attributes changed in place.
            return xmlDocument;
        }

        #region Close Popup Command
        /// <summary>
        /// The command is created on first access and then reused, so every binding shares one
        /// instance held in _ClosePopupCommand.
        /// </summary>
        public DelegateCommand ClosePopupCommand
        {
            get
            {
                if (_ClosePopupCommand != null) return _ClosePopupCommand;
                _ClosePopupCommand = new DelegateCommand(Closepopup);
                return _ClosePopupCommand;
            }
        }

        /// <summary>
        /// Casts View directly to _AddDentalChart, so this works only while that view is attached.
        /// It closes the popup, re-enables the view and the main window, and clears the labels and
        /// search boxes.
        /// </summary>
        private void Closepopup()
        {
            _AddDentalChart view = (_AddDentalChart)this.View;

            // The Cancel button is made the default at the start and cleared again at the end, so
            // neither popup button is left as default after closing.
            view.btnpopupCancel.IsDefault = true;
            view.btnpopupsave.IsDefault = false;

            view.popup.IsOpen = false;
            view.IsEnabled = true;
            // The main window is re-enabled and made resizable again, restoring the state the
            // window is in while the popup is closed.
            Main main = Application.Current.MainWindow as Main;
            main.IsEnabled = true; main.ResizeMode = ResizeMode.CanResize;
            view.lblbtnname.Content = "";
            view.lblAddValue.Text = "";
            view.txtSearchAbbreviation.Text = "";
            view.txtSearchMedicalDescription.Text = "";

            view.btnpopupCancel.IsDefault = false;
        }
        #endregion
        #region Save
        /// <summary>
        /// Lazily creates the save command bound to CreateDiagnosisProList and caches it in
        /// _PopupSaveCommand.
        /// </summary>
        public DelegateCommand PopupSaveCommand
        {
            get
            {
                if (_PopupSaveCommand != null) return _PopupSaveCommand;
                _PopupSaveCommand = new DelegateCommand(CreateDiagnosisProList);
                return _PopupSaveCommand;
            }
        }
        #endregion
        #region CheckBox Change Command
        public DelegateCommand<object> DiagProcChange
        {
            get
            {
                if (_DiagProcChange != null) return _DiagProcChange;
                // The can-execute predicate always returns true, so the command is never disabled.
                // The clicked item arrives as an untyped object argument.
                _DiagProcChange = new DelegateCommand<object>(DiagProcCheckChange, (arg) => true);
                return _DiagProcChange;
            }
        }
        #endregion
        /// <summary>
        /// Sends chartTypeId 2 with diagnosisProcedureType 0 when pListType is "Diagnosis". Any
        /// other pListType sends 1, the procedure request, to the same route.
        /// </summary>
        private void UpdateAbbreviationByChartTypeID121()
        {
            List<DiagnosisProcedureModel> Categorylist = new List<DiagnosisProcedureModel>();
            // An ExpandoObject holds the request fields, so they are added as dynamic members
            // rather than declared on a type.
            dynamic entry = new System.Dynamic.ExpandoObject();
            entry.chartTypeId = 2;
            if (pListType == "Diagnosis")
            {
                entry.diagnosisProcedureType = 0;
                Categorylist = APIHelper<List<DiagnosisProcedureModel>>.GetJsonAsync(ServiceRouteData.App.Common.DiagnosisProcedure.GETBY_CHARTTYPE_CATEGORY, SourceIdenfifier.Chart, entry);
            }
            else
            {
                entry.diagnosisProcedureType = 1;
                Categorylist = APIHelper<List<DiagnosisProcedureModel>>.GetJsonAsync(ServiceRouteData.App.Common.DiagnosisProcedure.GETBY_CHARTTYPE_CATEGORY, SourceIdenfifier.Chart, entry);
            }

            // An empty result leaves DiagnosisCategorylist as it was and raises no property-change
            // notification.
            if (Categorylist.Count != 0)
            {
                DiagnosisProcedureModel temp = new DiagnosisProcedureModel();
                temp.CategoryID = 0;
                temp.CategoryName = "ALL";
                temp.IsChecked = true;
                temp.IsSelected = true;
                // The synthetic "ALL" entry uses CategoryID 0, starts checked and selected, and is
                // always at index 0 of the published list.
                Categorylist.Insert(0, temp);
                DiagnosisCategorylist = Categorylist;
                // Count greater than 1 means the last item is a fetched category rather than
                // "ALL". Example: three fetched categories give a count of 4, so index 3 gets the
                // note appended to its name.
                if(pListType == "Procedure" && DiagnosisCategorylist.Count > 1)
                {
                    DiagnosisCategorylist[DiagnosisCategorylist.Count -1].CategoryName =  DiagnosisCategorylist[DiagnosisCategorylist.Count - 1].CategoryName + "           Add * to Abbreviation if done previously";
                }
                // The list is replaced wholesale rather than updated in place, so bindings learn
                // of the change only through this notification.
                OnPropertyChanged("DiagnosisCategorylist");
            }
        }
    }
}
