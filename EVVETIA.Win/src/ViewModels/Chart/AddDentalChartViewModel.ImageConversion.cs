/*
 * Loads, renders and edits the per-quadrant dental chart images shown by the `_AddDentalChart`
 * view, and recolours the chart's SVG tooth nodes. `LoadDentalChartFile` copies stored JPEGs for
 * one quadrant into a Temp folder and shows the first variant found. When no stored image exists,
 * `SaveSvgfile` renders the system SVG template through ImageMagick to PNG, and
 * `ConvertedSvgToJpg` flattens that PNG onto white as JPEG. `OverlayImage` merges a user's drawing
 * onto a base image with AForge filters. Both `SaveSvgfile` and `OverlayImage` read
 * `IsProductionDate` as "year,month,day" and compare it with the chart's creation date to pick
 * template sizing or variant. All methods reach UI state by casting `View` and build paths from
 * `currentUser.BasePath`.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Xml;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Win.Commands;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views.Partial;
using EVVETIA.Win.Views.Partial.Chart;
using AForge.Imaging.Filters;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;
using ImageMagick;

namespace EVVETIA.Win.ViewModels.Chart
{
    public partial class AddDentalChartViewModel : GenericFormViewModel
    {
        #region Delegate Commands

        /// <summary>
        /// Built on first access and cached in `_CancelCommand`, so every binding gets the same
        /// command instance.
        /// </summary>
        public DelegateCommand CancelCommand =>
            _CancelCommand ?? (_CancelCommand = new DelegateCommand(CancelDentalChart));

        #endregion

        /// <summary>
        /// Shows one quadrant image, with `pTabName` being one of MaxR, MaxL, ManR or ManL. The
        /// file stem joins species, dentition and quadrant: Canine plus Permanent plus MaxR gives
        /// "CPMaxR". Any species other than "Canine" maps to "F", and any dentition other than
        /// "Permanent" maps to "D".
        /// </summary>
        public void LoadDentalChartFile(string pTabName)
        {
            var c = (_AddDentalChart)View;
            var _Sex = c.txtSpecies.Content.ToString() == "Canine" ? "C" : "F";
            new Uri(CommonResource.GetFileUrl(Guid.NewGuid()), UriKind.Absolute);
            var _Type = c.rcbDentitionType.Text.ToString() == "Permanent" ? "P" : "D";
            var _Name = _Sex + _Type + pTabName;
            // Stored chart layout is
            // BasePath\PracticeID\patient\ChartType.DentalChart\chartID\stem.Jpeg; the next three
            // paths are siblings differing only by an "_Edit" suffix, a "Final" prefix or an
            // "Edit" prefix.
            var filePath = currentUser.BasePath + "\\" + currentUser.CurrentUser.PracticeID + "\\" +
                           c.rcbPatient.SelectedValue + "\\" +
                           ChartType.DentalChart + "\\" + c.txtChartID.Text + "\\" + _Name + ".Jpeg";
            var filePathEditor = currentUser.BasePath + "\\" + currentUser.CurrentUser.PracticeID + "\\" +
                                 c.rcbPatient.SelectedValue + "\\" +
                                 ChartType.DentalChart + "\\" + c.txtChartID.Text + "\\" + _Name + "_Edit.Jpeg";
            var filePathEditorNew = currentUser.BasePath + "\\" + currentUser.CurrentUser.PracticeID + "\\" +
                                    c.rcbPatient.SelectedValue + "\\" +
                                    ChartType.DentalChart + "\\" + c.txtChartID.Text + "\\" + "Final" + _Name + ".Jpeg";
            var filePathEditorNewEdit = currentUser.BasePath + "\\" + currentUser.CurrentUser.PracticeID + "\\" +
                                        c.rcbPatient.SelectedValue + "\\" +
                                        ChartType.DentalChart + "\\" + c.txtChartID.Text + "\\" + "Edit" + _Name + ".Jpeg";
            // Temp lives directly under `BasePath` and is created on demand, because `File.Copy`
            // below fails if the target folder is missing.
            var TempPath = currentUser.BasePath + "\\Temp\\";
            if (!Directory.Exists(TempPath))
            {
                Directory.CreateDirectory(TempPath);
            }
            // Each copy gets a fresh GUID in its name, so repeated loads never hit an existing
            // target (`File.Copy` without overwrite would throw). The view then reads the copies
            // rather than the stored files.
            var newFilePath = TempPath + Guid.NewGuid().ToString() + "_" + _Name + ".Jpeg";
            var newFilePathEditor = TempPath + Guid.NewGuid().ToString() + "_Edit.Jpeg";
            var newFilePathEditorNew = TempPath + Guid.NewGuid().ToString() + "_Final.Jpeg";
            var newFilePathEditorNewEdit = TempPath + "Edit" + _Name + "_" + Guid.NewGuid().ToString() + ".Jpeg";
            // Variants are copied only when the base image exists. If it does not, none of the
            // Temp copies exist, and the quadrant falls through to the SVG template.
            if (File.Exists(filePath))
            {
                File.Copy(filePath, newFilePath);
                if (File.Exists(filePathEditor))
                {
                    File.Copy(filePathEditor, newFilePathEditor);
                }
                if (File.Exists(filePathEditorNew))
                {
                    File.Copy(filePathEditorNew, newFilePathEditorNew);
                }
                if (File.Exists(filePathEditorNewEdit))
                {
                    File.Copy(filePathEditorNewEdit, newFilePathEditorNewEdit);
                }
            }
            // Display priority for each quadrant: the _Edit copy, then the Final copy, then the
            // plain copy, and last a fresh render of the system SVG template. The four branches
            // differ only in which image control they fill; any other tab name copies files but
            // displays nothing.
            if (pTabName == "MaxR")
            {
                if (File.Exists(newFilePathEditor))
                {
                    c.MaxR.Source = ImageRelease(newFilePathEditor);
                    return;
                }
                else if (File.Exists(newFilePathEditorNew))
                {
                    c.MaxR.Source = ImageRelease(newFilePathEditorNew);
                    return;
                }
                var filepathEditSVGFileNew = currentUser.BasePath + "\\" + "System" + "\\" + "Image" + "\\" + "DentalChart" + "\\" + _Name + ".svg";
                
                if (File.Exists(newFilePath))
                {
                    c.MaxR.Source = ImageRelease(newFilePath);
                    return;
                }
                else if(File.Exists(filepathEditSVGFileNew))
                {
                    // `SaveSvgfile` writes its JPEG to `newFilePath`, which is why the same
                    // existence check is repeated just after. If the template is also missing, the
                    // control is left unchanged.
                    SaveSvgfile(filepathEditSVGFileNew, pTabName, newFilePath);
                }
                if (File.Exists(newFilePath))
                {
                    c.MaxR.Source = ImageRelease(newFilePath);
                    return;
                }
            }
            else if (pTabName == "MaxL")
            {
                if (File.Exists(newFilePathEditor))
                {
                    c.MaxL.Source = ImageRelease(newFilePathEditor);
                    return;
                }
                else if (File.Exists(newFilePathEditorNew))
                {
                    c.MaxL.Source = ImageRelease(newFilePathEditorNew);
                    return;
                }
                var filepathEditSVGFileNew = currentUser.BasePath + "\\" + "System" + "\\" + "Image" + "\\" + "DentalChart" + "\\" + _Name + ".svg";
                
                if (File.Exists(newFilePath))
                {
                    c.MaxL.Source = ImageRelease(newFilePath);
                    return;
                }
                else if (File.Exists(filepathEditSVGFileNew))
                {
                    SaveSvgfile(filepathEditSVGFileNew, pTabName, newFilePath);
                }
                if (File.Exists(newFilePath))
                {
                    c.MaxL.Source = ImageRelease(newFilePath);
                    return;
                }
            }
            else if (pTabName == "ManR")
            {
                if (File.Exists(newFilePathEditor))
                {
                    c.ManR.Source = ImageRelease(newFilePathEditor);
                    return;
                }
                else if (File.Exists(newFilePathEditorNew))
                {
                    c.ManR.Source = ImageRelease(newFilePathEditorNew);
                    return;
                }
                var filepathEditSVGFileNew = currentUser.BasePath + "\\" + "System" + "\\" + "Image" + "\\" + "DentalChart" + "\\" + _Name + ".svg";
                
                if (File.Exists(newFilePath))
                {
                    c.ManR.Source = ImageRelease(newFilePath);
                    return;
                }
                else if (File.Exists(filepathEditSVGFileNew))
                {
                    SaveSvgfile(filepathEditSVGFileNew, pTabName, newFilePath);
                }
                if (File.Exists(newFilePath))
                {
                    c.ManR.Source = ImageRelease(newFilePath);
                    return;
                }
            }
            else if (pTabName == "ManL")
            {
                if (File.Exists(newFilePathEditor))
                {
                    c.ManL.Source = ImageRelease(newFilePathEditor);
                    return;
                }
                else if (File.Exists(newFilePathEditorNew))
                {
                    c.ManL.Source = ImageRelease(newFilePathEditorNew);
                    return;
                }
                var filepathEditSVGFileNew = currentUser.BasePath + "\\" + "System" + "\\" + "Image" + "\\" + "DentalChart" + "\\" + _Name + ".svg";
                
                if (File.Exists(newFilePath))
                {
                    c.ManL.Source = ImageRelease(newFilePath);
                    return;
                }
                else if (File.Exists(filepathEditSVGFileNew))
                {
                    SaveSvgfile(filepathEditSVGFileNew, pTabName, newFilePath);
                }
                if (File.Exists(newFilePath))
                {
                    c.ManL.Source = ImageRelease(newFilePath);
                    return;
                }
            }
        }

        /// <summary>
        /// Loads the SVG with DTD processing ignored and, for charts created after the production
        /// date, doubles the size of the "teeth" element. It saves the result to a temp SVG,
        /// renders that to PNG with ImageMagick, and returns the JPEG path produced from the PNG at
        /// `FilePath`.
        /// </summary>
        public string SaveSvgfile(string svgFilePath, string FileName, string FilePath)
        {
            var c = (_AddDentalChart)View;
            var xmlDocument = new XmlDocument();
            var settings = new XmlReaderSettings
            {
                ValidationType = ValidationType.None,
                DtdProcessing = DtdProcessing.Ignore
            };
            using (Stream r = File.OpenRead(svgFilePath))
            {
                xmlDocument.Load(XmlReader.Create(r, settings));
            }
            DateTime dCreationDate = CommonResource.ParseRdrDateTime(c.txtCreationDate.DateTimeText);
            // `IsProductionDate` must hold at least three comma-separated integers: "2020,5,1"
            // becomes 1 May 2020. Fewer parts throw `IndexOutOfRangeException`, and non-numeric
            // parts throw `FormatException`.
            string[] separator = IsProductionDate.Split(new[] { "," }, StringSplitOptions.None);
            int nyear = Convert.ToInt32(separator[0]);
            int nmonth = Convert.ToInt32(separator[1]);
            int ndates = Convert.ToInt32(separator[2]);
            DateTime dIsProductionDate = new DateTime(nyear, nmonth, ndates);
            // The comparison is strictly after, by date only, so a chart created on the production
            // date itself keeps the template's original size.
            if (dCreationDate.Date > dIsProductionDate.Date)
            {
                XmlNodeList nodeList = xmlDocument.DocumentElement.SelectNodes("//*[@id='teeth']");
                if (nodeList != null)
                {
                    foreach (XmlElement iidNode in nodeList)
                    {
                        var nodeListItem2_Attribute_width = iidNode.Attributes.GetNamedItem("width");
                        var nodeListItem2_Attribute_height = iidNode.Attributes.GetNamedItem("height");
                        var nodeListItem2_Attribute_enablebackground = iidNode.Attributes.GetNamedItem("enable-background");
                        decimal width = 0;
                        decimal height = 0;
                        if (nodeListItem2_Attribute_width != null)
                        {
                            // Example: width "300px" becomes 600 and is written back as "600px".
                            // With height 200 becoming 400, enable-background becomes "new 0 0 600
                            // 400". A missing width or height stays 0 in that string.
                            width = Convert.ToDecimal(nodeListItem2_Attribute_width.Value.Replace("px", string.Empty)) * 2;
                            nodeListItem2_Attribute_width.Value = width + "px";
                        }
                        if (nodeListItem2_Attribute_height != null)
                        {
                            height = Convert.ToDecimal(nodeListItem2_Attribute_height.Value.Replace("px", string.Empty)) * 2;
                            nodeListItem2_Attribute_height.Value = height + "px";
                        }
                        if (nodeListItem2_Attribute_enablebackground != null)
                        {
                            nodeListItem2_Attribute_enablebackground.Value = "new 0 0 " + width + " " + height;
                        }
                    }
                }
            }
            var path = currentUser.BasePath + "\\" + "Temp";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // The PNG and the intermediate SVG share one GUID stem in Temp, so `ChangeExtension`
            // yields the matching .svg name.
            var pngFilePath = path + "\\" + Guid.NewGuid().ToString() + ".Png";
            var svgFilePathNew = Path.ChangeExtension(pngFilePath, ".svg");

            // Failures while saving or rendering are swallowed at each level, and `finally` still
            // removes the temp SVG. The PNG file is left in Temp.
            try
            {
                xmlDocument.Save(svgFilePathNew);
                try
                {
                    using (MagickImage clsImages = new MagickImage(svgFilePathNew))
                    {
                        try
                        {
                            clsImages.Format = MagickFormat.Png;
                            clsImages.Write(pngFilePath);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                try
                {
                    File.Delete(svgFilePathNew);
                }
                catch { }
            }
            return ConvertedSvgToJpg(pngFilePath, FilePath);
        }

        /// <summary>
        /// Converts a PNG to JPEG by drawing it unscaled onto a same-sized bitmap cleared to white,
        /// so transparent areas come out white. A "file:" prefix is stripped from the path, and
        /// null or empty input returns null without writing anything.
        /// </summary>
        private string ConvertedSvgToJpg(string pngPath, string filename)
        {
            if (string.IsNullOrEmpty(pngPath))
            {
                return null;
            }
            Image image = Image.FromFile(pngPath.Replace("file:", ""));
            using (var bmp = new Bitmap(image.Width, image.Height))
            {
                // Copying the source DPI keeps the JPEG's resolution metadata equal to the PNG's.
                bmp.SetResolution(image.HorizontalResolution, image.VerticalResolution);
                using (var gr = Graphics.FromImage(bmp))
                {
                    gr.Clear(Color.White);
                    gr.DrawImageUnscaled(image, 0, 0);
                }
                bmp.Save(filename, ImageFormat.Jpeg);
            }
            // Disposing the source image releases the lock that `Image.FromFile` holds on the PNG.
            image.Dispose();
            return filename;
        }
        /// <summary>
        /// With `BitmapCacheOption.OnLoad` the whole file is decoded during `EndInit`, so the
        /// returned bitmap holds no open handle on the Temp copy it came from.
        /// </summary>
        private BitmapImage ImageRelease(string Uri)
        {
            var Bitmap = new BitmapImage();
            Bitmap.BeginInit();
            Bitmap.CacheOption = BitmapCacheOption.OnLoad;
            Bitmap.UriSource = new Uri(Uri, UriKind.Absolute);
            Bitmap.EndInit();
            return Bitmap;
        }
        /// <summary>
        /// Merges a user's drawing onto `baseImage` and saves the result as JPEG to
        /// `finalimagepath`. It compares `editedImage` against a blank template named from
        /// `FileName`, "_Edit.jpeg" before the production date or "_EditNew.jpeg" after it.
        /// `Difference` marks where the drawing departs from the template, and `ApplyMask` keeps
        /// the drawing's pixels only where that difference is non-zero.
        /// </summary>
        private void OverlayImage(string baseImage, string FileName, string editedImage, string finalimagepath)
        {
            var c = (_AddDentalChart)View;
            var beforeImage = currentUser.BasePath + "\\" + "System" + "\\" + "Image" + "\\" + "DentalChart" + "\\" + FileName + "_Edit.jpeg";
            DateTime dCreationDate = CommonResource.ParseRdrDateTime(c.txtCreationDate.DateTimeText);
            string[] separator = IsProductionDate.Split(new[] { "," }, StringSplitOptions.None);
            int nyear = Convert.ToInt32(separator[0]);
            int nmonth = Convert.ToInt32(separator[1]);
            int ndates = Convert.ToInt32(separator[2]);
            DateTime dIsProductionDate = new DateTime(nyear, nmonth, ndates);
            if (dCreationDate.Date > dIsProductionDate.Date)
            {
                beforeImage = string.Empty;
                beforeImage = currentUser.BasePath + "\\" + "System" + "\\" + "Image" + "\\" + "DentalChart" + "\\" + FileName + "_EditNew.jpeg";
            }
            try
            {
                using (Bitmap baseimg = AForge.Imaging.Image.FromFile(beforeImage))
                using (Bitmap newimg = AForge.Imaging.Image.FromFile(editedImage))
                {
                    // AForge's two-image filters need equal sizes and pixel formats. Setting DPI
                    // here alters metadata only, not pixel dimensions.
                    newimg.SetResolution(baseimg.HorizontalResolution, baseimg.VerticalResolution);
                    Difference difference = new Difference(newimg);
                    using (Bitmap differenceImage = difference.Apply(baseimg))
                    using (Bitmap newOverlayimg = new ApplyMask(differenceImage).Apply(newimg))
                    using (Bitmap FinalBaseImage = AForge.Imaging.Image.FromFile(baseImage))
                    {
                        // `Graphics.DrawImage(image, x, y)` scales by the drawn image's DPI, so
                        // the resolutions are aligned before the masked overlay is painted at the
                        // origin.
                        FinalBaseImage.SetResolution(baseimg.HorizontalResolution, baseimg.VerticalResolution);
                        using (Graphics graphics = Graphics.FromImage(FinalBaseImage))
                        {
                            graphics.DrawImage(newOverlayimg, 0, 0);
                            // Median smoothing is applied to the composite, and `Intersect` then
                            // combines the smoothed result with the unsmoothed composite before
                            // saving.
                            Median medifilter = new Median();
                            Bitmap finalimage = medifilter.Apply(FinalBaseImage);
                            Intersect newintersectfilter = new Intersect(FinalBaseImage);
                            finalimage = newintersectfilter.Apply(finalimage);
                            finalimage.Save(finalimagepath, ImageFormat.Jpeg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure is logged and the busy cursor cleared. Only AForge's size-mismatch
                // message triggers a retry, which always uses the _EditNew template whatever the
                // date; any other error leaves no output file. An exception raised during the
                // retry propagates to the caller.
                CommonResource.LogException(ex);
                CommonResource.RemoveCursor();
                if (ex.Message == "Overlay image size must be equal to source image size.")
                {
                    beforeImage = string.Empty;
                    beforeImage = currentUser.BasePath + "\\" + "System" + "\\" + "Image" + "\\" + "DentalChart" + "\\" + FileName + "_EditNew.jpeg";
                    using (Bitmap baseimg = AForge.Imaging.Image.FromFile(beforeImage))
                    using (Bitmap newimg = AForge.Imaging.Image.FromFile(editedImage))
                    {
                        newimg.SetResolution(baseimg.HorizontalResolution, baseimg.VerticalResolution);
                        Difference difference = new Difference(newimg);
                        using (Bitmap differenceImage = difference.Apply(baseimg))
                        using (Bitmap newOverlayimg = new ApplyMask(differenceImage).Apply(newimg))
                        using (Bitmap FinalBaseImage = AForge.Imaging.Image.FromFile(baseImage))
                        {
                            FinalBaseImage.SetResolution(baseimg.HorizontalResolution, baseimg.VerticalResolution);
                            using (Graphics graphics = Graphics.FromImage(FinalBaseImage))
                            {
                                graphics.DrawImage(newOverlayimg, 0, 0);
                                Median medifilter = new Median();
                                Bitmap finalimage = medifilter.Apply(FinalBaseImage);
                                Intersect newintersectfilter = new Intersect(FinalBaseImage);
                                finalimage = newintersectfilter.Apply(finalimage);
                                finalimage.Save(finalimagepath, ImageFormat.Jpeg);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Replaces the caller's `bitmap2` reference with a 32bpp RGB clone of `bitmap1`; the
        /// object `bitmap2` previously referred to is not touched.
        /// </summary>
        private void ChangePixelFormat(Bitmap bitmap1, ref Bitmap bitmap2)
        {
            bitmap2 = AForge.Imaging.Image.Clone(bitmap1, PixelFormat.Format32bppRgb);
        }
        /// <summary>
        /// Button `IsDefault` flags act as the selected answers. One of Yes, No or Unable to assess
        /// is required, and Yes or Unable passes at once. No also requires at least one
        /// malocclusion button and a Yes/No answer on functionality. Each failure clears the
        /// cursor, shows a notice, focuses the notes box and returns false.
        /// </summary>
        private bool PageValidate()
        {
            bool IsValidate = false;
            var c = (_AddDentalChart)View;
            if (c.btnYes.IsDefault || c.btnNo.IsDefault || c.btnUnabletoassess.IsDefault)
            {
                if (c.btnNo.IsDefault)
                {
                    if (c.btnMal1.IsDefault || c.btnMal2.IsDefault || c.btnMal3.IsDefault || c.btnCxb.IsDefault || c.btnRxb.IsDefault || c.btnMmaLtoR.IsDefault)
                    {
                        if (c.btnYesPro.IsDefault || c.btnNoPro.IsDefault)
                        {
                            IsValidate = true;
                        }
                        else
                        {
                            CommonResource.RemoveCursor();
                            var messageDialog = new frmAllertConfirmFor_OK("EVVETIA Notice", "Please select if the malocclusion is functional.", false);
                            messageDialog.ShowDialog();
                            c.txtNotes.Focus();
                        }
                    }
                    else
                    {
                        CommonResource.RemoveCursor();
                        var messageDialog = new frmAllertConfirmFor_OK("EVVETIA Notice", "Please select at least one malocclusion abbreviation.", false);
                        messageDialog.ShowDialog();
                        c.txtNotes.Focus();
                    }
                }
                else
                {
                    IsValidate = true;
                }


            }
            else
            {
                CommonResource.RemoveCursor();
                var messageDialog = new frmAllertConfirmFor_OK("EVVETIA Notice", "Please enter the occlusion assessment.", false);
                messageDialog.ShowDialog();
                c.txtNotes.Focus();
            }
            return IsValidate;
        }
        /// <summary>
        /// Maps tab index to quadrant: 1 MaxR, 2 ManR, 3 MaxL, 4 ManL, so right quadrants come
        /// before left. Index 0 and any out-of-range value give "GeneralInfo".
        /// </summary>
        private string GetRadTabName(int index)
        {
            string rdtSelectedName = "GeneralInfo";
            switch (index)
            {
                case 1:
                    rdtSelectedName = "MaxR";
                    break;
                case 2:
                    rdtSelectedName = "ManR";
                    break;
                case 3:
                    rdtSelectedName = "MaxL";
                    break;
                case 4:
                    rdtSelectedName = "ManL";
                    break;
                default:
                    break;
            }
            return rdtSelectedName;
        }
        /// <summary>
        /// Flattens the PNG onto white and writes a JPEG exactly as `ConvertedSvgToJpg` does,
        /// including the "file:" stripping and the null return for empty input.
        /// </summary>
        private string saveJpegFile(string pngPath, string filename)
        {
            if (string.IsNullOrEmpty(pngPath))
            {
                return null;
            }
            Image image = Image.FromFile(pngPath.Replace("file:", ""));
            using (var bmp = new Bitmap(image.Width, image.Height))
            {
                bmp.SetResolution(image.HorizontalResolution, image.VerticalResolution);
                using (var gr = Graphics.FromImage(bmp))
                {
                    gr.Clear(Color.White);
                    gr.DrawImageUnscaled(image, 0, 0);
                }
                bmp.Save(filename, ImageFormat.Jpeg);
            }
            image.Dispose();
            return filename;
        }

        /// <summary>
        /// Colours the SVG nodes whose id equals `toothID`, widens the matching outline for a red
        /// outline code, and relabels baby-tooth numbers, returning the same `XmlDocument` it was
        /// given.
        /// </summary>
        private XmlDocument fillcolor(List<DiagnosisProcedureColorDetail> lstProcColors, Guid DiagProcID, string toothID, XmlDocument xmlDocument, List<DentalChartDiagProcDetail> lstToothDiagProc, bool IsMissingTooth = false)
        {
            try
            {
                Guid pDiagProcID = Guid.Empty;
                XmlNodeList nodeList = xmlDocument.DocumentElement.SelectNodes("//*[@id='" + toothID + "']");
                if (nodeList != null)
                {
                    foreach (XmlNode iidNode in nodeList)
                    {
                        var nodeListItem1_Attribute_fill = iidNode.Attributes.GetNamedItem("fill");
                        if (nodeListItem1_Attribute_fill != null)
                        {
                            // With two or more entries, the newest non-TBT entry by `ModifiedDate`
                            // decides the fill: entries X at 10:00, TBT at 11:00 and Y at 12:00
                            // pick Y. With zero or one entry, or when every entry is TBT, the
                            // `DiagProcID` argument is used instead.
                            if (lstToothDiagProc != null && lstToothDiagProc.Count > 1)
                            {
                                var OcclusalDiagProc = lstToothDiagProc.Where(x => x.DiagProcAbbreviation != "TBT").OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                                if (OcclusalDiagProc.DiagProcID != Guid.Empty)
                                {
                                    pDiagProcID = OcclusalDiagProc.DiagProcID;
                                }
                            }
                            var PrcGrp = new DiagnosisProcedureColorDetail();
                            if (pDiagProcID != Guid.Empty)
                            {
                                PrcGrp = lstProcColors.FirstOrDefault(x => x.ID == pDiagProcID);
                            }
                            else
                            {
                                PrcGrp = lstProcColors.FirstOrDefault(x => x.ID == DiagProcID);
                            }

                            // Fill opacity is set to 0.80 for every matched node that has a fill
                            // attribute, and raised to 1 only for pure white "#FFFFFF". A colour
                            // code must be longer than one character to be applied.
                            var nodeListItem2_Attribute_fillopacity = iidNode.Attributes.GetNamedItem("fill-opacity");
                            nodeListItem2_Attribute_fillopacity.Value = "0.80";
                            if (PrcGrp != null && PrcGrp.OcclusalColorCode != null && PrcGrp.OcclusalColorCode.Length > 1)
                            {
                                nodeListItem1_Attribute_fill.Value = PrcGrp.OcclusalColorCode;
                                if (PrcGrp.OcclusalColorCode == "#FFFFFF")
                                {
                                    nodeListItem2_Attribute_fillopacity.Value = "1";
                                }
                            }
                        }
                    }
                }
                // Permanent dentition, checked here through `SelectedValue`, shifts ids below 500
                // up by 400 for the outline lookup: tooth "108" uses "Outline_508". Ids of 500 and
                // above are used as given.
                var ntoothId = "";
                if (Convert.ToInt32(((_AddDentalChart)View).rcbDentitionType.SelectedValue) == (int)EVVETIA.Objects.Constants.DentitionType.Permanent)
                {
                    if (Convert.ToInt32(toothID) < 500)
                    {
                        ntoothId = (Convert.ToInt32(toothID) + 400).ToString();
                    }
                    else
                    {
                        ntoothId = toothID;
                    }
                }
                else
                {
                    ntoothId = toothID;
                }
                XmlNodeList nodeListindex2 = xmlDocument.DocumentElement.SelectNodes("//*[@id='Outline_" + ntoothId + "']");
                if (nodeListindex2 != null)
                {
                    foreach (XmlNode iidNode in nodeListindex2)
                    {
                        var nodeListItem3_Attribute_fill = iidNode.Attributes.GetNamedItem("stroke");
                        var nodeListItem2_Attribute_strokewidth = iidNode.Attributes.GetNamedItem("stroke-width");
                        // The outline uses the newest TBT entry, and only an outline code of
                        // exactly "Red" is applied. Stroke width becomes the current width plus 1,
                        // but never below 1.85: 0.5 gives 1.85, while 1.2 gives 2.2.
                        var OutlineDiagProc = lstToothDiagProc.Where(x => x.DiagProcAbbreviation == "TBT").OrderByDescending(x => x.ModifiedDate).FirstOrDefault() ?? new DentalChartDiagProcDetail();
                        Guid pOutlineDiagProcID = Guid.Empty;
                        pOutlineDiagProcID = OutlineDiagProc.DiagProcID;
                        if (pOutlineDiagProcID != Guid.Empty)
                        {
                            var PrcGrp = lstProcColors.FirstOrDefault(x => x.ID == pOutlineDiagProcID);
                            if (PrcGrp != null && PrcGrp.OutlineColorCode != null && PrcGrp.OutlineColorCode.Length > 1)
                            {
                                if (PrcGrp.OutlineColorCode == "Red")
                                {
                                    nodeListItem3_Attribute_fill.Value = PrcGrp.OutlineColorCode;
                                    var pdecimal = Convert.ToDecimal(nodeListItem2_Attribute_strokewidth.Value) + 1;
                                    if (pdecimal <= Convert.ToDecimal(1.85))
                                    {
                                        nodeListItem2_Attribute_strokewidth.Value = "1.85";
                                    }
                                    else
                                    {
                                        nodeListItem2_Attribute_strokewidth.Value = pdecimal.ToString();
                                    }
                                }
                            }
                        }
                    }
                }
                
                // This check reads the combo's `Text` rather than its `SelectedValue`. A BabyTooth
                // label is renumbered only if any of the tooth's entries has a `DiagProcID`
                // flagged `IsBabyTooth` in the colour list: "104" becomes "504", and "504" stays
                // as it is.
                if (((_AddDentalChart)View).rcbDentitionType.Text == "Permanent")
                {
                    string pBabyToothId = "BabyTooth" + toothID;
                    XmlNodeList nodeList1 = xmlDocument.DocumentElement.SelectNodes("//*[@id='" + pBabyToothId + "']");
                    if (nodeList1 != null)
                    {
                        List<Guid> lstIsBabyToothID = lstProcColors.Where(x => x.IsBabyTooth).Select(x => x.ID).ToList();
                        foreach (XmlNode iidNode in nodeList1)
                        {
                            if (!(String.IsNullOrEmpty(iidNode.InnerText)))
                            {
                                if (lstToothDiagProc.Where(x => lstIsBabyToothID.Contains(x.DiagProcID)).Count() > 0)
                                {
                                    iidNode.InnerText = Convert.ToInt32(iidNode.InnerText) < 500 ? (Convert.ToInt32(iidNode.InnerText) + 400).ToString() : iidNode.InnerText;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Callers receive a new exception carrying only the original message; its type and
                // inner exception are not passed on.
                throw new Exception(ex.Message);
            }
            return xmlDocument;
        }
    }

}
