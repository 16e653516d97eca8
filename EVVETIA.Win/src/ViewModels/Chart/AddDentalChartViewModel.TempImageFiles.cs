/*
 * Manages temporary images in the Temp folder under currentUser.BasePath. DeleteTempEditImage
 * deletes the edited quadrant JPEGs whose edit flag is set. RefreshQuadrantImage fetches a saved
 * chart by ID and downloads the files attached to its notes. SaveOcclusalFile renders an SVG
 * XmlDocument to a JPEG in the same Temp folder. Exceptions from deleting and converting are
 * caught inside these methods and not rethrown.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Win.Views.Partial.Chart;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Win.Views.Partial;
using ImageMagick;
using System.Xml;
using Newtonsoft.Json;
using System.Windows;

namespace EVVETIA.Win.ViewModels.Chart
{
    public partial class AddDentalChartViewModel: GenericFormViewModel
    {
        /// <summary>
        /// Scans the Temp folder and, for each quadrant edit flag that is true, deletes that
        /// quadrant's four edit images (prefixes CD, CP, FD, FP). For example, with only
        /// IsMaxL_Edit set, CDMaxL_Edit.jpeg is deleted and CDMaxR_Edit.jpeg stays. Names are
        /// compared exactly, so case must match.
        /// </summary>
        private void DeleteTempEditImage(_AddDentalChart pPageValue)
        {
            // This method does not create Temp, unlike SaveOcclusalFile, and
            // DirectoryInfo.GetFiles throws if the folder is missing.
            System.IO.DirectoryInfo di = new DirectoryInfo(currentUser.BasePath + "" + "\\Temp");
            FileInfo[] files = di.GetFiles();
            foreach (FileInfo file in files)
            {
                // This is a quick prefilter, so only names containing _Edit reach the exact
                // per-quadrant comparisons.
                if (file.Name.Contains("_Edit"))
                {
                    // The four flags are checked independently, so several quadrants can be
                    // cleared in one pass over the files.
                    if (IsMaxR_Edit)
                    {
                        if (file.Name == "CDMaxR_Edit.jpeg"
                           || file.Name == "CPMaxR_Edit.jpeg"
                            || file.Name == "FDMaxR_Edit.jpeg"
                            || file.Name == "FPMaxR_Edit.jpeg")
                        {
                            try
                            {
                                // The forced collection and wait for finalizers let unreachable
                                // objects that still hold the image open release their file
                                // handles before the delete.
                                System.GC.Collect();
                                System.GC.WaitForPendingFinalizers();
                                // FileInfo.Delete refuses read-only files, so the attribute is
                                // cleared first. Any failure is ignored and the loop moves on to
                                // the next file.
                                file.IsReadOnly = false;
                                file.Delete();
                            }
                            catch { }
                        }
                    }
                    if (IsMaxL_Edit)
                    {
                        if (file.Name == "CDMaxL_Edit.jpeg"
                           || file.Name == "CPMaxL_Edit.jpeg"
                            || file.Name == "FDMaxL_Edit.jpeg"
                            || file.Name == "FPMaxL_Edit.jpeg")
                        {
                            try
                            {
                                System.GC.Collect();
                                System.GC.WaitForPendingFinalizers();
                                file.IsReadOnly = false;
                                file.Delete();
                            }
                            catch { }
                        }
                    }
                    if (IsManL_Edit)
                    {
                        if (file.Name == "CDManL_Edit.jpeg"
                           || file.Name == "CPManL_Edit.jpeg"
                            || file.Name == "FDManL_Edit.jpeg"
                            || file.Name == "FPManL_Edit.jpeg")
                        {
                            try
                            {
                                System.GC.Collect();
                                System.GC.WaitForPendingFinalizers();
                                file.IsReadOnly = false;
                                file.Delete();
                            }
                            catch { }
                        }
                    }
                    if (IsManR_Edit)
                    {
                        if (file.Name == "CDManR_Edit.jpeg"
                            || file.Name == "CPManR_Edit.jpeg"
                            || file.Name == "FDManR_Edit.jpeg"
                            || file.Name == "FPManR_Edit.jpeg")
                        {
                            try
                            {
                                System.GC.Collect();
                                System.GC.WaitForPendingFinalizers();
                                file.IsReadOnly = false;
                                file.Delete();
                            }
                            catch { }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Downloads the images attached to the saved dental chart
        /// </summary>
        private static void RefreshQuadrantImage(DentalChart _DentalChart)
        {
            DentalChart dentalChartDetailsObj = new DentalChart();
            // The request parameter is an ExpandoObject whose single id member carries the chart
            // ID to the GET_DENTAL_CHART_BY_ID route.
            dynamic dentalChart = new System.Dynamic.ExpandoObject();
            dentalChart.id = _DentalChart.ID;
            dentalChartDetailsObj = APIHelper<DentalChart>.GetJsonAsync(ServiceRouteData.App.Chart.GET_DENTAL_CHART_BY_ID, SourceIdenfifier.Web, dentalChart);

            // Only the IDs of the note's attached files are needed. When FileDetails is null,
            // nothing is downloaded.
            if (dentalChartDetailsObj.NotesDetail.FileDetails != null)
            {
                List<Guid> images = new List<Guid>();
                images = dentalChartDetailsObj.NotesDetail.FileDetails.Select(l => l.ID).ToList();

                // An empty ID list also skips the download. Files are grouped by note type,
                // patient ID and chart ID.
                if (images.Count > 0)
                    CommonResource.DownloadFiles(images, NoteType.DentalChart.ToString(), dentalChartDetailsObj.PatientID.ToString(), _DentalChart.ID.ToString(), false, false);
            }
        }

        /// <summary>
        /// Saves the SVG next to a GUID-named temporary path and converts it with Magick.NET into
        /// that path. It then deletes the SVG and returns what saveJpegFile gives for that path and
        /// a second target named with a new GUID, an underscore and FileName.
        /// </summary>
        private string SaveOcclusalFile(XmlDocument xmlDocument, string FileName)
        {
            string Path = currentUser.BasePath + "" + "\\Temp";

            // The folder is created if absent so that the Save below has somewhere to write.
            if (!Directory.Exists(Path))
            {
                Directory.CreateDirectory(Path);
            }

            string FileTemp = Path + "\\" + Guid.NewGuid().ToString() + ".Png";
            // The SVG path reuses FileTemp's GUID, so Temp\abc.Png becomes Temp\abc.svg.
            string imagepath = System.IO.Path.ChangeExtension(FileTemp, ".svg");
            try
            {
                //Save the SVG xml file
                xmlDocument.Save(imagepath);

                //Convert SVG to JPEG
                using (var image = new MagickImage(imagepath))
                {
                    // If the JPEG write fails, the exception is caught, and execution still
                    // reaches the final saveJpegFile call with FileTemp.
                    try
                    {
                        image.Format = MagickFormat.Jpeg;
                        image.Write(FileTemp);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
            finally 
            {
                try
                {
                    // The intermediate SVG is removed whether or not conversion succeeded, and a
                    // failed delete is ignored.
                    File.Delete(imagepath);
                }
                catch { }
            }

            //Return the saved JPEG file path
            return saveJpegFile(FileTemp, Path + "\\" + Guid.NewGuid().ToString() + "_" + FileName + ".Jpeg");
        }
    }
}
