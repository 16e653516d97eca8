/*
 * Builds dental chart images in the Temp folder under the user's base path and, in save mode,
 * uploads them. For each jaw quadrant it picks a base drawing and an edit layer, then merges them
 * with OverlayImage into a composite. The base can be the displayed image, a chart file found
 * through CommonResource.GetFileFullPath, an earlier Temp copy or a blank SVG template. The edit
 * layer is the newest Temp edit file, or else the chart's edit file. Save mode uploads every
 * produced path through UploadFiles and maps the results to FileModel records. Preview mode
 * rebuilds one tab's composite and sets its QuadrantLoadImagePathe property.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Xml;
using Svg;
using System.Drawing.Imaging;
using System.Drawing;
using System.Windows.Threading;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Proxies.Common.Files;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;

namespace EVVETIA.Win.ViewModels.Chart
{
    public partial class AddDentalChartViewModel : GenericFormViewModel
    {
        /// <summary>
        /// Builds the chart images for the patient in view and returns their uploaded file records.
        /// It has two modes, chosen by the Save button's TabIndex. When TabIndex is 14, it builds
        /// the occlusal image and a base, edit and composite image for every jaw quadrant, uploads
        /// them all and returns one FileModel per upload result. Otherwise it only rebuilds the
        /// preview of the quadrant on the selected tab, uploads nothing and returns an empty list.
        /// </summary>
        private List<FileModel> UploadImages(XmlDocument xmlDocument, Guid RecordId, Guid pPatientID, bool pIsAutoSaveImage = false)
        {
            // The cast throws InvalidCastException if View holds any other type. Every control
            // read below comes from this one reference: the tabs, species, dentition, patient,
            // chart ID and the four quadrant images.
            var view = (EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View;
            // The flag starts false on every call. Only the save branches that reuse the chart's
            // edit layer set it to true, so preview mode always returns with it false.
            IsDisplayFinalImage = false;
            // imageType is read only by the preview branch at the end. There it is compared with
            // "MaxR", "MaxL", "ManR" and "ManL" to choose the one quadrant to rebuild, and the
            // save branch never looks at it.
            string imageType = GetRadTabName(view.radTabControl.SelectedIndex);
            // Any species other than "Canine" is coded "F", and any dentition other than
            // "Permanent" is coded "D". These two letters prefix every quadrant file name. For
            // example, a canine with permanent teeth gives names such as "CPMaxR".
            string patientType = view.txtSpecies.Content.ToString() == "Canine" ? "C" : "F";
            // Both tests are exact, case-sensitive comparisons. A dentition text of "permanent" in
            // lower case yields "D", and a species of "canine" yields "F", so such a patient gets
            // the code "FD" instead of "CP".
            string DenType = view.rcbDentitionType.Text.ToString() == "Permanent" ? "P" : "D";

            // Temp is the working folder for every intermediate and output image in this method.
            // It is created if it is missing so that the scans and copies below have somewhere to
            // work.
            string tempPath = currentUser.BasePath + @"\Temp";
            if (!Directory.Exists(tempPath))
            {
                Directory.CreateDirectory(tempPath);
            }
            // dinfo is built once, but each GetFiles call below reads the folder again. Files
            // copied into Temp earlier in this same call therefore show up in the later scans.
            DirectoryInfo dinfo = new DirectoryInfo(tempPath);
            // Only files whose name contains "_Edit" are candidates for deletion. Base images,
            // Final images and guid-prefixed copies survive this cleanup.
            foreach (FileInfo temp in dinfo.GetFiles())
            {
                // The test is case-sensitive. A name such as "CPMaxR_Edit.Jpeg" matches, but the
                // preview copies named like "EditCPMaxR_<guid>.jpeg" do not contain "_Edit" and
                // are never removed here. They stay available to the edit-layer scans further
                // down.
                if (temp.Name.Contains("_Edit"))
                {
                    // The try sits inside the loop, so an IOException on one file is swallowed and
                    // the loop goes on with the next file. Other exception types are not caught
                    // here and leave the method.
                    try
                    {
                        // Only the first quadrant whose paint flag reads "ColoredImageFirst" has
                        // its _Edit temp files deleted in this pass. The other branches are not
                        // reached once one of them matches.
                        if (view.txtMaxRPaintFirst.Text == "ColoredImageFirst")
                        {
                            // The match includes the species and dentition code. With code "CP",
                            // only names containing "CPMaxR_Edit" are removed, and a file for
                            // another code, such as "FDMaxR_Edit.Jpeg", stays in Temp.
                            if (temp.Name.Contains(patientType + DenType + "MaxR_Edit"))
                            {
                                // Forcing a collection and waiting for finalizers lets any
                                // unreferenced objects that still hold this file open be finalized
                                // before the delete. Without this, the delete can hit a sharing
                                // violation.
                                GC.Collect();
                                GC.WaitForPendingFinalizers();
                                // The read-only flag is cleared first, because FileInfo.Delete
                                // refuses to remove a read-only file.
                                temp.IsReadOnly = false;
                                temp.Delete();
                            }
                        }
                        else if (view.txtMaxLPaint.Text == "ColoredImageFirst")
                        {
                            // This is the same removal for names containing the code plus
                            // "MaxL_Edit". It is reached only when the right maxillary flag above
                            // did not read "ColoredImageFirst".
                            if (temp.Name.Contains(patientType + DenType + "MaxL_Edit"))
                            {
                                GC.Collect();
                                GC.WaitForPendingFinalizers();
                                temp.IsReadOnly = false;
                                temp.Delete();
                            }

                        }
                        else if (view.txtManRPaint.Text == "ColoredImageFirst")
                        {
                            // This is the same removal for names containing the code plus
                            // "ManR_Edit". It is reached only when neither maxillary flag test
                            // above matched.
                            if (temp.Name.Contains(patientType + DenType + "ManR_Edit"))
                            {
                                GC.Collect();
                                GC.WaitForPendingFinalizers();
                                temp.IsReadOnly = false;
                                temp.Delete();
                            }
                        }
                        else if (view.txtMaxLPaint.Text == "ColoredImageFirst")
                        {
                            if (temp.Name.Contains(patientType + DenType + "ManL_Edit"))
                            {
                                GC.Collect();
                                GC.WaitForPendingFinalizers();
                                temp.IsReadOnly = false;
                                temp.Delete();
                            }
                        }
                    }
                    catch (IOException Ex)
                    {
                    }
                }
            }
            // The first-time flag is cleared here, before any images are built, whichever branch
            // runs next.
            IsFisttime = false;
            // listFileModel is the value returned in both modes. strFiles collects local paths in
            // the order they are produced, which is the order handed to UploadFiles.
            List<FileModel> listFileModel = new List<FileModel>();
            List<string> strFiles = new List<string>();
            // fileResultProxys starts as an empty list and is replaced by whatever UploadFiles
            // returns. The preview branch never touches it.
            List<FileResultProxy> fileResultProxys = new List<FileResultProxy>();
            // localPath points to the same folder as tempPath and dinfo. The later scans of dinfo
            // therefore see the files this method writes into localPath.
            string localPath = System.IO.Path.Combine(currentUser.BasePath, "Temp");


            // data save file occussal .
            if (((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btnSave.TabIndex == 14)
            {
                // The occlusal output always lands in Temp as "Occlusal.Jpeg", and any earlier
                // copy is overwritten.
                var occussalPath = System.IO.Path.Combine(localPath, "Occlusal.Jpeg");
                var savedoccussalPath = string.Empty;
                // SaveOcclusalFile gets the XML document and the target name. Its return value is
                // only tested with File.Exists, so an empty or missing path sends control to the
                // SVG render below.
                savedoccussalPath = SaveOcclusalFile(xmlDocument, "Occlusal.Jpeg");

                // If SaveOcclusalFile produced a file, that file is used. Otherwise the SVG in
                // xmlDocument is rendered with the Svg library and written with the PNG encoder,
                // even though the file name ends in .Jpeg.
                if (File.Exists(savedoccussalPath))
                {
                    File.Copy(savedoccussalPath, occussalPath, true);
                }
                else {
                    var svgDocument = SvgDocument.Open(xmlDocument);
                    // SvgDocument.Open reads the SVG straight from the XmlDocument, and Draw
                    // renders it to a bitmap. Save then writes that bitmap over any existing
                    // Occlusal.Jpeg in Temp.
                    svgDocument.Draw().Save(occussalPath, ImageFormat.Png);
                }
             
                // The occlusal image is added before any quadrant, so it is the first path in the
                // list passed to UploadFiles.
                strFiles.Add(occussalPath);
            }

            // savePath is used only by the right maxillary quadrant. The other three quadrants
            // keep their paths in savePath1, savePath2 and savePath3.
            string savePath = string.Empty;
            // This repeats the TabIndex test made for the occlusal image, so the occlusal file and
            // the four quadrant blocks are produced together or not at all.
            if (((EVVETIA.Win.Views.Partial.Chart._AddDentalChart)View).btnSave.TabIndex == 14)
            {
                var tempID = string.Empty;
                // For a copied chart, tempID is left empty, so the "does the stored base exist"
                // checks below look the file up without a chart ID.
                if (_isCopy)
                {
                    tempID = string.Empty;
                }
                else
                {
                    // tempID feeds only the checks of whether the chart's base file exists. Every
                    // other GetFileFullPath lookup below passes view.txtChartID.Text directly,
                    // even for a copied chart.
                    tempID = view.txtChartID.Text;
                }
                // For a copied chart, a quadrant with no image yet is loaded first. This lets the
                // normal path below handle it when LoadDentalChartFile sets a source.
                if (view.MaxR.Source == null && _isCopy)
                {
                    LoadDentalChartFile("MaxR");
                }
                if (view.MaxR.Source != null)
                {
                    IsDisplayFinalImage = false;
                    savePath = view.MaxR.Source.ToString().Replace("file:///", "");
                    savePath = savePath.Replace("/", @"\");
                    // The source is replaced with what ImageRelease returns, and the path is read
                    // again from the new source. All later steps use the path the new source
                    // points to, not the one computed just above.
                    view.MaxR.Source = ImageRelease(savePath);
                    savePath = view.MaxR.Source.ToString().Replace("file:///", "");
                    savePath = savePath.Replace("/", @"\");
                    // For a canine with permanent teeth, Name is "CPMaxR", path is
                    // Temp\CPMaxR.Jpeg and editpath is Temp\EditCPMaxR.Jpeg. These fixed names are
                    // overwritten on every save, and they are the names under which the base and
                    // edit layer get uploaded.
                    string Name = patientType + DenType + "MaxR";
                    string path = System.IO.Path.Combine(localPath, Name + ".Jpeg");
                    string editpath = System.IO.Path.Combine(localPath, "Edit" + Name + ".Jpeg");
                    // A path containing "_Final" marks an earlier composite. Only a path without
                    // that marker is treated as the base drawing and copied to Temp as Name.Jpeg.
                    if (savePath.Contains("_Final") == false)
                    {
                        // The displayed base is copied to the fixed base name with overwrite on. A
                        // copy left by an earlier save is replaced instead of making File.Copy
                        // throw.
                        File.Copy(savePath, path, true);
                        strFiles.Add(path);
                    }
                    else
                    {
                        // When the displayed image is a composite and the stored base is missing,
                        // the newest Temp file containing "_" + Name is used as the base. An
                        // example is "<guid>_CPMaxR.Jpeg" from an earlier save. A name like
                        // "<guid>_FinalCPMaxR.Jpeg" does not match, because the Name does not
                        // directly follow the underscore there.
                        if (File.Exists(CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), view.rcbPatient.SelectedValue.ToString(), Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), tempID)) == false)
                        {
                            string soursepath = string.Empty;
                            // Files are sorted by last write time, newest first, and the loop
                            // breaks on the first match. When several saves left
                            // "<guid>_CPMaxR.Jpeg" files behind, only the latest is used.
                            foreach (var file in dinfo.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                            {
                                if (file.Name.Contains("_" + Name))
                                {
                                    // Only the bare file name is kept, so it is joined to
                                    // localPath again below before any copy.
                                    soursepath = file.Name;
                                    break;
                                }
                            }
                            // If no earlier base copy is found in Temp, no base file is added for
                            // this quadrant.
                            if (soursepath != string.Empty)
                            {
                                string FileOldParth = System.IO.Path.Combine(localPath, soursepath);
                                // File.Exists is checked again before copying. If the file is gone
                                // by now, this quadrant adds no base file to the upload.
                                if (File.Exists(FileOldParth))
                                {
                                    string filepath = System.IO.Path.Combine(localPath, Name + ".Jpeg");
                                    // The found copy is duplicated under the fixed name and that
                                    // duplicate is uploaded. The uploaded base therefore carries
                                    // the plain name "CPMaxR.Jpeg" instead of the guid-prefixed
                                    // one.
                                    File.Copy(FileOldParth, filepath, true);
                                    strFiles.Add(filepath);
                                }
                            }
                        }
                    }
                    string Name1 = string.Empty;
                    // Picks the most recently written temp file whose name contains "Edit" + code
                    // + "MaxR_", for example "EditCPMaxR_<guid>.jpeg". When no file matches, Name1
                    // stays empty and FilePath becomes the Temp folder itself. File.Exists is then
                    // false for it, so the stored edit layer at PathUrl is used instead.
                    foreach (var file in dinfo.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                    {
                        if (file.Name.Contains("Edit" + patientType + DenType + "MaxR_"))
                        {
                            // Only the bare name of the newest match is kept, and FilePath below
                            // joins it to localPath.
                            Name1 = file.Name;
                            break;
                        }
                    }
                    string FilePath = System.IO.Path.Combine(localPath, Name1);
                    var PathUrl = "";
                    // IsRemovedExistImage chooses between the two stored names for the edit layer:
                    // Name + "_Edit.Jpeg" when it is set, and "Edit" + Name + ".Jpeg" when it is
                    // not.
                    if (IsRemovedExistImage == true)
                    {
                        PathUrl = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), view.rcbPatient.SelectedValue.ToString(), Name + "_Edit.Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                    }
                    else
                    {
                        PathUrl = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), view.rcbPatient.SelectedValue.ToString(), "Edit" + Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                    }
                    // The preview path is cleared first. A quadrant that ends up with no edit
                    // layer from either source then shows no stale composite.
                    QuadrantLoadImagePatheMaxR = string.Empty;
                    // A fresh edit layer in Temp takes priority over the stored one at PathUrl.
                    if (File.Exists(FilePath))
                    {
                        // The newest Temp edit file overwrites the fixed editpath. From here on,
                        // editpath is what gets uploaded and what OverlayImage reads, not the
                        // original Temp file.
                        File.Copy(FilePath, editpath, true);
                        strFiles.Add(editpath);

                        // The base layer gets a guid prefix so that each save writes a new file,
                        // and the overlay never reads a file that an earlier run still has open.
                        var path3 = System.IO.Path.Combine(localPath,Guid.NewGuid().ToString() + "_" + Name + ".Jpeg");

                        // save new image of ecxisting file
                        if (savePath.Contains("_Final") == false)
                        {
                            // When the displayed image is a plain base, it also serves as the
                            // overlay input. The copy to path3 leaves the file behind the image
                            // control as it was.
                            File.Copy(savePath, path3, true);
                        }
                        else
                        {
                            // For a displayed composite, the base is looked up under the current
                            // chart ID. The branches below only decide which file fills path3.
                            var  sourcePath3 = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(),
                                view.rcbPatient.SelectedValue.ToString(), Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                            if (File.Exists(sourcePath3))
                            {
                                string soursepath = string.Empty;
                                // When the existing image was removed, the newest "_" + Name copy
                                // in Temp is used as the base instead of the stored one. The
                                // stored base is used only if no such copy exists.
                                if (IsRemovedExistImage == true)
                                {
                                    // path3 has not been written yet at this point, so this scan
                                    // cannot pick up the file it is about to fill. Its guid_Name
                                    // form would otherwise match "_" + Name.
                                    foreach (var file in dinfo.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                                    {
                                        if (file.Name.Contains("_" + Name))
                                        {
                                            soursepath = file.Name;
                                            break;
                                        }
                                    }

                                    if (soursepath != string.Empty)
                                    {
                                        string FileOldParth = System.IO.Path.Combine(localPath, soursepath);
                                        File.Copy(FileOldParth, path3, true);
                                        // The Temp copy that was found is uploaded under its own
                                        // guid-prefixed name. path3 is only the overlay input.
                                        strFiles.Add(FileOldParth);
                                    }
                                    else {
                                        File.Copy(sourcePath3, path3, true);
                                    }
                                }
                                else {
                                    // When the existing image was not removed, the chart's base
                                    // file at sourcePath3 is always the overlay input.
                                    File.Copy(sourcePath3, path3, true);
                                }
                            }
                            else {
                                // With no stored base for a composite, the base is rendered again
                                // from the blank SVG template under System\Image\DentalChart.
                                string basePathImage = string.Empty;
                                basePathImage = currentUser.BasePath + @"\System\Image\DentalChart\" + Name + ".svg";
                                // ConvertSvgToPng receives the template path, the quadrant name
                                // and path3. path3 is the file OverlayImage reads next, so the
                                // render has to land there before that call.
                                ConvertSvgToPng(basePathImage, Name, path3);
                            }
                        }



                        // In full-save mode the composite has a fixed name per quadrant, for
                        // example "FinalCPMaxR.Jpeg", and each save overwrites it.
                        var outpath = System.IO.Path.Combine(localPath, @"Final" + Name + ".Jpeg");
                        // The composite is built from the base (path3) and the edit layer. Both
                        // files must be written before this call.
                        OverlayImage(path3, Name, editpath, outpath);
                        // The composite is uploaded and also becomes the quadrant's preview path,
                        // replacing the empty value set before the branch.
                        strFiles.Add(outpath);
                        QuadrantLoadImagePatheMaxR = outpath;
                    }
                    else if (File.Exists(PathUrl))
                    {
                        // This path is taken only when Temp has no newer edit layer, so the stored
                        // edit layer from the chart is reused.
                        File.Copy(PathUrl, editpath, true);
                        // The chart's edit file is copied to the same fixed editpath the Temp
                        // branch uses. Both branches therefore upload the edit layer under one
                        // name.
                        strFiles.Add(editpath);

                        var path3 = System.IO.Path.Combine(localPath,Guid.NewGuid().ToString() + "_" + Name + ".Jpeg");

                        // save new image of ecxisting file
                        if (savePath.Contains("_Final") == false)
                        {
                            // As in the Temp branch, a displayed plain base is copied to the
                            // guid-named overlay input.
                            File.Copy(savePath, path3, true);
                        }
                        else
                        {
                            var sourcePath3 = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(),
                                                    view.rcbPatient.SelectedValue.ToString(), Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);

                            if (File.Exists(sourcePath3))
                            {
                                // Here the chart's base file is used whatever IsRemovedExistImage
                                // holds. Unlike the Temp branch, this branch does not search Temp
                                // for a "_" + Name copy.
                                File.Copy(sourcePath3, path3, true);
                            }
                            else
                            {
                                // With no stored base, the base is rendered from the blank SVG template.
                                ConvertSvgToPng(currentUser.BasePath + @"\System\Image\DentalChart\" + Name + ".svg", Name, path3);
                            }
                        }


                        var outpath = System.IO.Path.Combine(localPath, @"Final" + Name + ".Jpeg");
                        // The composite overwrites FinalCPMaxR.Jpeg for code "CP", the same fixed
                        // name the Temp branch writes.
                        OverlayImage(path3, Name, editpath, outpath);
                        strFiles.Add(outpath);
                        QuadrantLoadImagePatheMaxR = outpath;
                        // IsDisplayFinalImage ends up true only when the last quadrant handled
                        // took its edit layer from the stored chart, because every quadrant resets
                        // the flag at its start.
                        IsDisplayFinalImage = true;
                    }
                }
                else if (_isCopy)
                {
                    // This branch runs for a copied chart whose quadrant still has no source even
                    // after LoadDentalChartFile. It rebuilds the quadrant from the template and
                    // the source chart's edit file.
                    IsDisplayFinalImage = false;
                    string Name = patientType + DenType + "MaxR";
                    string path = System.IO.Path.Combine(localPath, Name + ".Jpeg");
                    string editpath = System.IO.Path.Combine(localPath, "Edit" + Name + ".Jpeg");
                    string path2 = string.Empty;
                    // Nothing is produced for this quadrant unless the source chart has a stored
                    // "Edit" + Name + ".Jpeg".
                    if (File.Exists(CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), view.rcbPatient.SelectedValue.ToString(), "Edit" + Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text)))
                    {
                        // path2 gets a guid-based name, so each render writes a new file instead
                        // of one an earlier run may still hold.
                        path2 = localPath + Guid.NewGuid().ToString() + ".jpeg";
                        string basePathImage = string.Empty;
                        basePathImage = currentUser.BasePath + @"\System\Image\DentalChart\" + Name + ".svg";
                        // The base comes from the blank SVG template, not from the source chart's
                        // stored base.
                        ConvertSvgToPng(basePathImage, Name, path2);
                        // path2 was assigned a value just above, so this test only guards against
                        // that assignment being removed.
                        if (!String.IsNullOrEmpty(path2))
                        {
                            // The rendered template becomes the uploaded base under the fixed name
                            // Name.Jpeg.
                            File.Copy(path2, path, true);
                            strFiles.Add(path);
                        }


                        string PathUrl = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), view.rcbPatient.SelectedValue.ToString(), "Edit" + Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                        // The stored edit layer is copied to the fixed Temp name "Edit" + Name +
                        // ".Jpeg", and any earlier copy is overwritten.
                        File.Copy(PathUrl, editpath, true);
                        strFiles.Add(editpath);

                        // path3 is filled from path2 only if the render produced a file. If it did
                        // not, path3 is never created before OverlayImage is called with it.
                        var path3 = System.IO.Path.Combine(localPath,Guid.NewGuid().ToString() + "_" + Name + ".Jpeg");

                        if (File.Exists(path2))
                        {
                            File.Copy(path2, path3, true);
                        }


                        var outpath = System.IO.Path.Combine(localPath, @"Final" + Name + ".Jpeg");
                        OverlayImage(path3, Name, editpath, outpath);
                        // Unlike the branches that had a source, this one sets no preview
                        // property. QuadrantLoadImagePatheMaxR keeps whatever value it had before
                        // this call.
                        strFiles.Add(outpath);
                    }
                }
                // The left maxillary quadrant follows the same steps as MaxR, with its own names,
                // savePath1 and its own preview property.
                if (view.MaxL.Source == null && _isCopy)
                {
                    LoadDentalChartFile("MaxL");
                }
                if (view.MaxL.Source != null)
                {
                    IsDisplayFinalImage = false;
                    string savePath1 = view.MaxL.Source.ToString().Replace("file:///", "");
                    savePath1 = savePath1.Replace("/", @"\");
                    view.MaxL.Source = ImageRelease(savePath1);
                    savePath1 = view.MaxL.Source.ToString().Replace("file:///", "");
                    savePath1 = savePath1.Replace("/", @"\");
                    // With code "CP" this gives "CPMaxL", so the Temp names become CPMaxL.Jpeg,
                    // EditCPMaxL.Jpeg and FinalCPMaxL.Jpeg.
                    string Name = patientType + DenType + "MaxL";
                    string path = System.IO.Path.Combine(localPath, Name + ".Jpeg");
                    string editpath = System.IO.Path.Combine(localPath, "Edit" + Name + ".Jpeg");
                    if (savePath1.Contains("_Final") == false)
                    {
                        File.Copy(savePath1, path, true);
                        strFiles.Add(path);
                    }
                    else
                    {
                        // Like MaxR, this test passes tempID, so for a copied chart the base is
                        // looked up with an empty chart ID.
                        if (File.Exists(CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), view.rcbPatient.SelectedValue.ToString(), Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), tempID)) == false)
                        {
                            string soursepath = string.Empty;
                            foreach (var file in dinfo.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                            {
                                // The pattern "_CPMaxL" for code "CP" does not match right
                                // maxillary files such as "<guid>_CPMaxR.Jpeg". Each quadrant only
                                // reuses its own earlier base.
                                if (file.Name.Contains("_" + Name))
                                {
                                    soursepath = file.Name;
                                    break;
                                }
                            }
                            if (soursepath != string.Empty)
                            {
                                string FileOldParth = System.IO.Path.Combine(localPath, soursepath);
                                if (File.Exists(FileOldParth))
                                {
                                    string savefilePath = System.IO.Path.Combine(localPath, Name + ".Jpeg");
                                    File.Copy(FileOldParth, savefilePath, true);
                                    strFiles.Add(savefilePath);
                                }
                            }
                        }
                    }
                    string Name1 = string.Empty;
                    foreach (var file in dinfo.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                    {
                        // The trailing underscore matters here. "EditCPMaxL_" matches the
                        // guid-named preview copies but not the fixed "EditCPMaxL.Jpeg" that save
                        // mode writes, so a saved edit layer is never taken for a fresh one.
                        if (file.Name.Contains("Edit" + patientType + DenType + "MaxL_"))
                        {
                            Name1 = file.Name;
                            break;
                        }
                    }
                    string FilePath = System.IO.Path.Combine(localPath, Name1);
                    var PathUrl = "";
                    if (IsRemovedExistImage == true)
                    {
                        PathUrl = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), view.rcbPatient.SelectedValue.ToString(), Name + "_Edit.Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                    }
                    else
                    {
                        PathUrl = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), view.rcbPatient.SelectedValue.ToString(), "Edit" + Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                    }
                    // The reset happens only when MaxL has a source. If the quadrant takes the
                    // template branch instead, the preview property is left as it was.
                    QuadrantLoadImagePatheMaxL = string.Empty;
                    if (File.Exists(FilePath))
                    {
                        File.Copy(FilePath, editpath, true);
                        strFiles.Add(editpath);

                        var path3 = System.IO.Path.Combine(localPath,Guid.NewGuid().ToString() + "_" + Name + ".Jpeg");

                        // save new image of ecxisting file
                        if (savePath1.Contains("_Final") == false)
                        {
                            File.Copy(savePath1, path3, true);
                        }
                        else
                        {
                            var sourcePath3 = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(),
                                view.rcbPatient.SelectedValue.ToString(), Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                            if (File.Exists(sourcePath3))
                            {
                                string soursepath = string.Empty;
                                if (IsRemovedExistImage == true)
                                {
                                    foreach (var file in dinfo.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                                    {
                                        if (file.Name.Contains("_" + Name))
                                        {
                                            soursepath = file.Name;
                                            break;
                                        }
                                    }

                                    if (soursepath != string.Empty)
                                    {
                                        string FileOldParth = System.IO.Path.Combine(localPath, soursepath);
                                        File.Copy(FileOldParth, path3, true);
                                        // After upload, the FileName mapping strips the guid and
                                        // its underscore from this copy, so it is recorded as
                                        // "CPMaxL.Jpeg".
                                        strFiles.Add(FileOldParth);
                                    }
                                    else
                                    {
                                        File.Copy(sourcePath3, path3, true);
                                    }
                                }
                                else
                                {
                                    File.Copy(sourcePath3, path3, true);
                                }
                            }
                            else {
                                string basePathImage = string.Empty;
                                basePathImage = currentUser.BasePath + @"\System\Image\DentalChart\" + Name + ".svg";
                                ConvertSvgToPng(basePathImage, Name, path3);
                            }
                        }

                        // Save mode gives the MaxL composite the fixed name FinalCPMaxL.Jpeg for
                        // code "CP". That name has no underscore, so the FileModel name keeps it
                        // whole.
                        var outpath = System.IO.Path.Combine(localPath, @"Final" + Name + ".Jpeg");
                        OverlayImage(path3, Name, editpath, outpath);
                        strFiles.Add(outpath);
                        QuadrantLoadImagePatheMaxL = outpath;
                    }
                    else if (File.Exists(PathUrl))
                    {
                        File.Copy(PathUrl, editpath, true);
                        strFiles.Add(editpath);

                        var path3 = System.IO.Path.Combine(localPath,Guid.NewGuid().ToString() + "_" + Name + ".Jpeg");

                        // save new image of ecxisting file
                        if (savePath1.Contains("_Final") == false)
                        {
                            File.Copy(savePath1, path3, true);
                        }
                        else
                        {
                            var sourcePath3 = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(),
                                                   view.rcbPatient.SelectedValue.ToString(), Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);

                            if (File.Exists(sourcePath3))
                            {
                                File.Copy(sourcePath3, path3, true);
                            }
                            else
                            {
                                // With no stored base, the base is rendered from the blank SVG template.
                                ConvertSvgToPng(currentUser.BasePath + @"\System\Image\DentalChart\" + Name + ".svg", Name, path3);
                            }
                        }


                        var outpath = System.IO.Path.Combine(localPath, @"Final" + Name + ".Jpeg");
                        OverlayImage(path3, Name, editpath, outpath);
                        strFiles.Add(outpath);
                        QuadrantLoadImagePatheMaxL = outpath;
                        // Setting the flag here overrides the false written at the start of this
                        // quadrant, but the next quadrant block may clear it again.
                        IsDisplayFinalImage = true;
                    }
                }
                else if (_isCopy)
                {
                    // This is the template branch for a copied chart whose MaxL has no source. It
                    // produces files only if the source chart has an EditCPMaxL.Jpeg for code
                    // "CP".
                    IsDisplayFinalImage = false;
                    string Name = patientType + DenType + "MaxL";
                    string path = System.IO.Path.Combine(localPath, Name + ".Jpeg");
                    string editpath = System.IO.Path.Combine(localPath, "Edit" + Name + ".Jpeg");
                    string path2 = string.Empty;
                    if (File.Exists(CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), view.rcbPatient.SelectedValue.ToString(), "Edit" + Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text)))
                    {
                        path2 = localPath + Guid.NewGuid().ToString() + ".jpeg";
                        string basePathImage = string.Empty;
                        basePathImage = currentUser.BasePath + @"\System\Image\DentalChart\" + Name + ".svg";
                        ConvertSvgToPng(basePathImage, Name, path2);
                        if (!String.IsNullOrEmpty(path2))
                        {
                            File.Copy(path2, path, true);
                            strFiles.Add(path);
                        }



                        // This lookup repeats the path from the existence test above with the same
                        // arguments, so it names the file that test found.
                        string PathUrl = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), view.rcbPatient.SelectedValue.ToString(), "Edit" + Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                        File.Copy(PathUrl, editpath, true);
                        strFiles.Add(editpath);
                        var path3 = System.IO.Path.Combine(localPath,Guid.NewGuid().ToString()  + "_" + Name + ".Jpeg");

                        if (File.Exists(path2))
                        {
                            File.Copy(path2, path3, true);
                        }

                        var outpath = System.IO.Path.Combine(localPath, @"Final" + Name + ".Jpeg");
                        // The MaxL composite from a copied chart is uploaded but not shown,
                        // because no preview property is set here.
                        OverlayImage(path3, Name, editpath, outpath);
                        strFiles.Add(outpath);
                    }
                }
                // The right mandibular quadrant follows the same steps as MaxR, with savePath2 and
                // QuadrantLoadImagePatheManR.
                if (view.ManR.Source == null && _isCopy)
                {
                    LoadDentalChartFile("ManR");
                }
                if (view.ManR.Source != null)
                {
                    IsDisplayFinalImage = false;
                    string savePath2 = view.ManR.Source.ToString().Replace("file:///", "");
                    savePath2 = savePath2.Replace("/", @"\");
                    view.ManR.Source = ImageRelease(savePath2);
                    savePath2 = view.ManR.Source.ToString().Replace("file:///", "");
                    savePath2 = savePath2.Replace("/", @"\");
                    // Code "CP" gives "CPManR". Every Temp name includes the quadrant, so ManR
                    // files never collide with maxillary files.
                    string Name = patientType + DenType + "ManR";
                    string path = System.IO.Path.Combine(localPath, Name + ".Jpeg");
                    string editpath = System.IO.Path.Combine(localPath, "Edit" + Name + ".Jpeg");
                    if (savePath2.Contains("_Final") == false)
                    {
                        File.Copy(savePath2, path, true);
                        strFiles.Add(path);
                    }
                    else
                    {
                        // For a composite shown with no base file on the chart, the base is
                        // recovered from Temp. If neither exists, no base file is added for ManR,
                        // but the edit-layer steps below still run.
                        if (File.Exists(CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), view.rcbPatient.SelectedValue.ToString(), Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), tempID)) == false)
                        {
                            string soursepath = string.Empty;
                            foreach (var file in dinfo.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                            {
                                if (file.Name.Contains("_" + Name))
                                {
                                    soursepath = file.Name;
                                    break;
                                }
                            }
                            if (soursepath != string.Empty)
                            {
                                string FileOldParth = System.IO.Path.Combine(localPath, soursepath);
                                if (File.Exists(FileOldParth))
                                {
                                    string savepathfile = System.IO.Path.Combine(localPath, Name + ".Jpeg");
                                    File.Copy(FileOldParth, savepathfile, true);
                                    strFiles.Add(savepathfile);
                                }
                            }
                        }
                    }
                    string Name1 = string.Empty;
                    foreach (var file in dinfo.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                    {
                        // With code "CP", a preview file "EditCPManR_<guid>.jpeg" matches. Because
                        // the list is sorted newest first, the edit layer from the latest preview
                        // is the one that gets saved.
                        if (file.Name.Contains("Edit" + patientType + DenType + "ManR_"))
                        {
                            Name1 = file.Name;
                            break;
                        }
                    }
                    string FilePath = System.IO.Path.Combine(localPath, Name1);
                    var PathUrl = "";
                   
                        if (IsRemovedExistImage == true)
                    {
                        PathUrl = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), view.rcbPatient.SelectedValue.ToString(), Name + "_Edit.Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                    }
                    else
                    {
                        PathUrl = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), view.rcbPatient.SelectedValue.ToString(), "Edit" + Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                    }
                    QuadrantLoadImagePatheManR = string.Empty;
                    if (File.Exists(FilePath))
                    {
                        File.Copy(FilePath, editpath, true);
                        strFiles.Add(editpath);
                        var path3 = System.IO.Path.Combine(localPath,Guid.NewGuid().ToString() + "_" + Name + ".Jpeg");

                        // save new image of ecxisting file
                        if (savePath2.Contains("_Final") == false)
                        {
                            File.Copy(savePath2, path3, true);
                        }
                        else
                        {
                            var sourcePath3 = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(),
                                view.rcbPatient.SelectedValue.ToString(), Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                            if (File.Exists(sourcePath3))
                            {
                                // soursepath starts empty in each block, so a match found for one
                                // quadrant never carries over to another.
                                string soursepath = string.Empty;
                                if (IsRemovedExistImage == true)
                                {
                                    foreach (var file in dinfo.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                                    {
                                        if (file.Name.Contains("_" + Name))
                                        {
                                            soursepath = file.Name;
                                            break;
                                        }
                                    }

                                    if (soursepath != string.Empty)
                                    {
                                        string FileOldParth = System.IO.Path.Combine(localPath, soursepath);
                                        File.Copy(FileOldParth, path3, true);
                                        strFiles.Add(FileOldParth);
                                    }
                                    else
                                    {
                                        File.Copy(sourcePath3, path3, true);
                                    }
                                }
                                else
                                {
                                    File.Copy(sourcePath3, path3, true);
                                }
                            }
                            else {
                                string basePathImage = string.Empty;
                                basePathImage = currentUser.BasePath + @"\System\Image\DentalChart\" + Name + ".svg";
                                ConvertSvgToPng(basePathImage, Name, path3);
                            }
                        }

                        // OverlayImage gets the guid-named base and the fixed edit file and writes
                        // FinalCPManR.Jpeg, overwriting any earlier composite of that name.
                        var outpath = System.IO.Path.Combine(localPath, @"Final" + Name + ".Jpeg");
                        OverlayImage(path3, Name, editpath, outpath);
                        strFiles.Add(outpath);
                        QuadrantLoadImagePatheManR = outpath;
                    }
                    else if (File.Exists(PathUrl))
                    {
                        File.Copy(PathUrl, editpath, true);
                        strFiles.Add(editpath);
                        var path3 =System.IO.Path.Combine(localPath,Guid.NewGuid().ToString() + "_" + Name + ".Jpeg");

                        // save new image of ecxisting file
                        if (savePath2.Contains("_Final") == false)
                        {
                            File.Copy(savePath2, path3, true);
                        }
                        else
                        {
                            var sourcePath3 = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(),
                                                            view.rcbPatient.SelectedValue.ToString(), Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);

                            if (File.Exists(sourcePath3))
                            {
                                // In this branch an existing chart base is copied straight to
                                // path3, with no check of Temp for a newer copy.
                                File.Copy(sourcePath3, path3, true);
                            }
                            else
                            {
                                // With no stored base, the base is rendered from the blank SVG template.
                                ConvertSvgToPng(currentUser.BasePath + @"\System\Image\DentalChart\" + Name + ".svg", Name, path3);
                            }
                        }


                        var outpath = System.IO.Path.Combine(localPath, @"Final" + Name + ".Jpeg");
                        OverlayImage(path3, Name, editpath, outpath);
                        strFiles.Add(outpath);
                        QuadrantLoadImagePatheManR = outpath;
                        // The ManL block below clears the flag again if ManL has a source or the
                        // chart is a copy. The true set here lasts only when neither holds.
                        IsDisplayFinalImage = true;
                    }
                }
                else if (_isCopy)
                {
                    IsDisplayFinalImage = false;
                    string Name = patientType + DenType + "ManR";
                    string path = System.IO.Path.Combine(localPath, Name + ".Jpeg");
                    string editpath = System.IO.Path.Combine(localPath, "Edit" + Name + ".Jpeg");
                    string path2 = string.Empty;
                    // The existence test uses view.txtChartID.Text, not tempID. For a copied chart
                    // it therefore looks under the chart ID still shown in the view.
                    if (File.Exists(CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), view.rcbPatient.SelectedValue.ToString(), "Edit" + Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text)))
                    {
                        path2 = localPath + Guid.NewGuid().ToString() + ".jpeg";
                        string basePathImage = string.Empty;
                        basePathImage = currentUser.BasePath + @"\System\Image\DentalChart\" + Name + ".svg";
                        ConvertSvgToPng(basePathImage, Name, path2);
                        if (!String.IsNullOrEmpty(path2))
                        {
                            File.Copy(path2, path, true);
                            strFiles.Add(path);
                        }



                        string PathUrl = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), view.rcbPatient.SelectedValue.ToString(), "Edit" + Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                        File.Copy(PathUrl, editpath, true);
                        strFiles.Add(editpath);
                        var path3 = System.IO.Path.Combine(localPath,Guid.NewGuid().ToString()  + "_" + Name + ".Jpeg");

                        if (File.Exists(path2))
                        {
                            File.Copy(path2, path3, true);
                        }

                        var outpath = System.IO.Path.Combine(localPath, @"Final" + Name + ".Jpeg");
                        OverlayImage(path3, Name, editpath, outpath);
                        // For a copied chart, the upload list can hold the base, edit layer and
                        // composite for ManR with no preview path set.
                        strFiles.Add(outpath);
                    }
                }
                // The left mandibular quadrant follows the same steps as MaxR, with savePath3 and
                // QuadrantLoadImagePatheManL.
                if (view.ManL.Source == null && _isCopy)
                {
                    LoadDentalChartFile("ManL");
                }
                if (view.ManL.Source != null)
                {
                    IsDisplayFinalImage = false;
                    string savePath3 = view.ManL.Source.ToString().Replace("file:///", "");
                    savePath3 = savePath3.Replace("/", @"\");
                    view.ManL.Source = ImageRelease(savePath3);
                    savePath3 = view.ManL.Source.ToString().Replace("file:///", "");
                    savePath3 = savePath3.Replace("/", @"\");
                    // Code "CP" gives "CPManL". This is the last quadrant, so its paths are the
                    // last ones added before the upload.
                    string Name = patientType + DenType + "ManL";
                    string path = System.IO.Path.Combine(localPath, Name + ".Jpeg");
                    string editpath = System.IO.Path.Combine(localPath, "Edit" + Name + ".Jpeg");
                    if (savePath3.Contains("_Final") == false)
                    {
                        File.Copy(savePath3, path, true);
                        strFiles.Add(path);
                    }
                    else
                    {
                        if (File.Exists(CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), view.rcbPatient.SelectedValue.ToString(), Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), tempID)) == false)
                        {
                            string soursepath = string.Empty;
                            foreach (var file in dinfo.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                            {
                                if (file.Name.Contains("_" + Name))
                                {
                                    soursepath = file.Name;
                                    break;
                                }
                            }
                            if (soursepath != string.Empty)
                            {
                                string FileOldParth = System.IO.Path.Combine(localPath, soursepath);
                                if (File.Exists(FileOldParth))
                                {
                                    string savepathfile = System.IO.Path.Combine(localPath, Name + ".Jpeg");
                                    File.Copy(FileOldParth, savepathfile, true);
                                    strFiles.Add(savepathfile);
                                }
                            }
                        }
                    }
                    string Name1 = string.Empty;
                    foreach (var file in dinfo.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                    {
                        if (file.Name.Contains("Edit" + patientType + DenType + "ManL_"))
                        {
                            Name1 = file.Name;
                            break;
                        }
                    }
                    string FilePath = System.IO.Path.Combine(localPath, Name1);
                    var PathUrl = "";
                    if (IsRemovedExistImage == true)
                    {
                        PathUrl = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), view.rcbPatient.SelectedValue.ToString(), Name + "_Edit.Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                    }
                    else
                    {
                        PathUrl = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), view.rcbPatient.SelectedValue.ToString(), "Edit" + Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                    }
                    QuadrantLoadImagePatheManL = string.Empty;
                    if (File.Exists(FilePath))
                    {
                        File.Copy(FilePath, editpath, true);
                        strFiles.Add(editpath);
                        var path3 = System.IO.Path.Combine(localPath,Guid.NewGuid().ToString() + "_" + Name + ".Jpeg");

                        // save new image of ecxisting file
                        if (savePath3.Contains("_Final") == false)
                        {
                            File.Copy(savePath3, path3, true);
                        }
                        else
                        {
                            var sourcePath3 = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(),
                                view.rcbPatient.SelectedValue.ToString(), Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                            if (File.Exists(sourcePath3))
                            {
                                string soursepath = string.Empty;
                                // As for the other quadrants, IsRemovedExistImage lets the newest
                                // Temp "_CPManL" copy replace the chart's base as the overlay
                                // input.
                                if (IsRemovedExistImage == true)
                                {
                                    foreach (var file in dinfo.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                                    {
                                        if (file.Name.Contains("_" + Name))
                                        {
                                            soursepath = file.Name;
                                            break;
                                        }
                                    }

                                    if (soursepath != string.Empty)
                                    {
                                        string FileOldParth = System.IO.Path.Combine(localPath, soursepath);
                                        File.Copy(FileOldParth, path3, true);
                                        strFiles.Add(FileOldParth);
                                    }
                                    else
                                    {
                                        File.Copy(sourcePath3, path3, true);
                                    }
                                }
                                else
                                {
                                    File.Copy(sourcePath3, path3, true);
                                }
                            }
                            else {
                                string basePathImage = string.Empty;
                                basePathImage = currentUser.BasePath + @"\System\Image\DentalChart\" + Name + ".svg";
                                ConvertSvgToPng(basePathImage, Name, path3);
                            }
                        }


                        var outpath = System.IO.Path.Combine(localPath, @"Final" + Name + ".Jpeg");
                        OverlayImage(path3, Name, editpath, outpath);
                        // Once this line runs, strFiles holds every path for this save, because no
                        // quadrant block follows.
                        strFiles.Add(outpath);
                        QuadrantLoadImagePatheManL = outpath;
                    }
                    else if (File.Exists(PathUrl))
                    {
                        File.Copy(PathUrl, editpath, true);
                        strFiles.Add(editpath);
                        var path3 = System.IO.Path.Combine(localPath,Guid.NewGuid().ToString() + "_" + Name + ".Jpeg");

                        // save new image of ecxisting file
                        if (savePath3.Contains("_Final") == false)
                        {
                            File.Copy(savePath3, path3, true);
                        }
                        else
                        {
                            var sourcePath3 = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(),
                                                     view.rcbPatient.SelectedValue.ToString(), Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                            if (File.Exists(sourcePath3))
                            {
                                File.Copy(sourcePath3, path3, true);
                            }
                            else
                            {
                                // With no stored base, the base is rendered from the blank SVG template.
                                ConvertSvgToPng(currentUser.BasePath + @"\System\Image\DentalChart\" + Name + ".svg", Name, path3);
                            }
                        }


                        var outpath = System.IO.Path.Combine(localPath, @"Final" + Name + ".Jpeg");
                        OverlayImage(path3, Name, editpath, outpath);
                        strFiles.Add(outpath);
                        QuadrantLoadImagePatheManL = outpath;
                        // ManL is the last quadrant block, so it decides the final value of
                        // IsDisplayFinalImage whenever it has a source or the chart is a copy.
                        IsDisplayFinalImage = true;
                    }
                }
                else if (_isCopy)
                {
                    IsDisplayFinalImage = false;
                    string Name = patientType + DenType + "ManL";
                    string path = System.IO.Path.Combine(localPath, Name + ".Jpeg");
                    string editpath = System.IO.Path.Combine(localPath, "Edit" + Name + ".Jpeg");
                    string path2 = string.Empty;
                    if (File.Exists(CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), view.rcbPatient.SelectedValue.ToString(), "Edit" + Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text)))
                    {
                        path2 = localPath + Guid.NewGuid().ToString() + ".jpeg";
                        string basePathImage = string.Empty;
                        basePathImage = currentUser.BasePath + @"\System\Image\DentalChart\" + Name + ".svg";
                        ConvertSvgToPng(basePathImage, Name, path2);
                        if (!String.IsNullOrEmpty(path2))
                        {
                            File.Copy(path2, path, true);
                            strFiles.Add(path);
                        }

                        string PathUrl = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), view.rcbPatient.SelectedValue.ToString(), "Edit" + Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                        // The source chart's edit file is copied to the fixed EditCPManL.Jpeg for
                        // code "CP", replacing any earlier copy.
                        File.Copy(PathUrl, editpath, true);
                        strFiles.Add(editpath);

                        var path3 = System.IO.Path.Combine(localPath,Guid.NewGuid().ToString()  + "_" + Name + ".Jpeg");

                        if (File.Exists(path2))
                        {
                            File.Copy(path2, path3, true);
                        }

                        var outpath = System.IO.Path.Combine(localPath, @"Final" + Name + ".Jpeg");
                        OverlayImage(path3, Name, editpath, outpath);
                        // After this add, the list is complete and goes to UploadFiles in one
                        // call.
                        strFiles.Add(outpath);
                    }
                }

                // Every path collected above is uploaded in one call, including the occlusal
                // image, the bases, the edit layers and the composites. Any path listed twice is
                // passed as is.
                fileResultProxys = UploadFiles(strFiles);

                // A null result gives an empty list instead of an exception.
                if (fileResultProxys != null)
                {
                    // One FileModel is built for each result in the returned list.
                    foreach (var file in fileResultProxys)
                    {
                        FileModel fileModel = new FileModel();
                        // FilePath comes from the result's FileName property, while the display
                        // name below comes from its Name property.
                        fileModel.FilePath = file.FileName;
                        // The stored name drops everything up to and including the first
                        // underscore. For example, "3f2a_CPMaxR.Jpeg" becomes "CPMaxR.Jpeg" and
                        // "EditCPMaxR_9b1c.jpeg" becomes "9b1c.jpeg". A name with no underscore,
                        // such as "Occlusal.Jpeg", is kept as it is.
                        fileModel.FileName = file.Name.Contains('_') == true ? file.Name.Remove(0, file.Name.IndexOf('_') + 1) : file.Name;
                        // The file type is taken from the uploaded name's extension, including the
                        // dot, for example ".Jpeg".
                        fileModel.FileType = System.IO.Path.GetExtension(file.Name);
                        // Only the date part of the current local time is recorded.
                        fileModel.ModifiedDate = DateTime.Now.Date;
                        // ModifiedDate holds the date only, so two saves on the same day record
                        // the same value.
                        listFileModel.Add(fileModel);
                    }
                }

                // Save mode returns here, so the preview branch below never runs in the same call.
                return listFileModel;
            }
            else
            {
                // The quadrant comes from the selected tab's name. A name other than the four
                // quadrant codes leaves every preview property unchanged.
                if (imageType == "MaxR")
                {
                    // With no source the tab is left alone. The preview reset below sits inside
                    // this test, so the property keeps its earlier value.
                    if (view.MaxR.Source != null)
                    {
                        string imageFilePath = view.MaxR.Source.ToString().Replace("file:///", "");
                        imageFilePath = imageFilePath.Replace("/", @"\");
                        // As in save mode, the image is released and the path read again before
                        // any copy. The timer and the copies below use the path of the new source.
                        view.MaxR.Source = ImageRelease(imageFilePath);
                        imageFilePath = view.MaxR.Source.ToString().Replace("file:///", "");
                        imageFilePath = imageFilePath.Replace("/", @"\");

                        string Name = patientType + DenType + "MaxR";
                        // path is the fixed Temp base name. In preview mode only the delayed copy
                        // below writes it.
                        string path = System.IO.Path.Combine(localPath, Name + ".Jpeg");
                        if (imageFilePath.Contains("_Final") == false)
                        {
                            try
                            {
                                // The copy to Name.Jpeg is deferred by 2 seconds on the
                                // dispatcher, so it runs after this method has already returned.
                                // Adding to strFiles inside the Tick handler therefore cannot
                                // affect anything this call returns. The try/catch only covers
                                // creating and starting the timer, not the work done later in
                                // Tick.
                                DispatcherTimer timer = new DispatcherTimer();
                                timer.Interval = TimeSpan.FromSeconds(2);
                                timer.Start();
                                // The handler is attached after Start, which is still in time
                                // because the first Tick comes only after 2 seconds. The lambda
                                // captures imageFilePath, path and strFiles and keeps them alive
                                // until the timer fires.
                                timer.Tick += (s, args) =>
                                {
                                    // DispatcherTimer repeats on every interval. Stopping it first
                                    // makes the copy run once rather than every 2 seconds.
                                    timer.Stop();
                                    File.Copy(imageFilePath, path, true);
                                    strFiles.Add(path);
                                };
                            }
                            catch { }
                        }

                        // This scan runs at once, not after the timer, so it sees Temp before the
                        // delayed base copy has happened.
                        string Name1 = string.Empty;
                        foreach (var file in dinfo.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                        {
                            if (file.Name.Contains("Edit" + patientType + DenType + "MaxR_"))
                            {
                                Name1 = file.Name;
                                break;
                            }
                        }
                        string FilePath = System.IO.Path.Combine(localPath, Name1);
                        // Unlike save mode, this lookup always uses "Edit" + Name + ".Jpeg" and
                        // ignores IsRemovedExistImage.
                        var PathUrl = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), view.rcbPatient.SelectedValue.ToString(), "Edit" + Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                        QuadrantLoadImagePatheMaxR = string.Empty;
                        if (File.Exists(FilePath))
                        {
                            // In preview mode the edit layer gets a unique name, for example
                            // "EditCPMaxR_<guid>.jpeg". This keeps it from colliding with a file
                            // that is still open. The trailing "_" also matches the "Edit" + code
                            // + "MaxR_" scan on the next save.
                            string EditpathName = System.IO.Path.Combine(localPath, "Edit" + Name + "_" + Guid.NewGuid().ToString() + ".jpeg");
                            // The newest Temp edit file is copied under a fresh guid name. The
                            // source file stays in Temp as well.
                            File.Copy(FilePath, EditpathName, true);
                            strFiles.Add(EditpathName);

                            // path3 is a new guid-named overlay input. Preview mode builds it on
                            // each refresh and does not reuse the fixed CPMaxR.Jpeg.
                            var path3 = System.IO.Path.Combine(localPath,Guid.NewGuid().ToString()  + "_" + Name + ".Jpeg");

                            // save new image of ecxisting file
                            if (imageFilePath.Contains("_Final") == false)
                            {
                                File.Copy(imageFilePath, path3, true);
                            }
                            else
                            {
                                var sourcePath3 = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(),
                                    view.rcbPatient.SelectedValue.ToString(), Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                                if (File.Exists(sourcePath3))
                                {
                                    // In preview mode the chart base is used directly whatever
                                    // IsRemovedExistImage holds, and the Temp search done in save
                                    // mode is skipped.
                                    File.Copy(sourcePath3, path3, true);

                                }
                                else
                                {
                                    string basePathImage = string.Empty;
                                    basePathImage = currentUser.BasePath + @"\System\Image\DentalChart\" + Name + ".svg";
                                    ConvertSvgToPng(basePathImage, Name, path3);
                                }
                            }


                            // The preview composite gets a guid prefix, for example
                            // "<guid>_FinalCPMaxR.Jpeg". Each refresh then gives the image control
                            // a new path, and a file that is still displayed is not overwritten.
                            var outpath = System.IO.Path.Combine(localPath, Guid.NewGuid().ToString() + "_Final" + Name + ".Jpeg");
                            OverlayImage(path3, Name, EditpathName, outpath);
                            strFiles.Add(outpath);
                            // The preview is updated only when an edit layer was found. Otherwise
                            // it stays empty after the reset above.
                            QuadrantLoadImagePatheMaxR = outpath;
                        }
                        else if (File.Exists(PathUrl))
                        {
                            string EditpathName = System.IO.Path.Combine(localPath, "Edit" + Name + "_" + Guid.NewGuid().ToString() + ".jpeg");
                            // The chart's edit file is copied to a name like
                            // "EditCPMaxR_<guid>.jpeg", which matches the "EditCPMaxR_" scan. The
                            // next save or preview therefore treats this copy as the fresh Temp
                            // edit layer.
                            File.Copy(PathUrl, EditpathName, true);
                            strFiles.Add(EditpathName);

                            var path3 = System.IO.Path.Combine(localPath,Guid.NewGuid().ToString()  + "_" + Name + ".Jpeg");

                            // save new image of ecxisting file
                            if (imageFilePath.Contains("_Final") == false)
                            {
                                File.Copy(imageFilePath, path3, true);
                            }
                            else
                            {
                                var sourcePath3 = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(),
                                                       view.rcbPatient.SelectedValue.ToString(), Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);

                                if (File.Exists(sourcePath3))
                                {
                                    File.Copy(sourcePath3, path3, true);
                                }
                                else
                                {
                                    // With no stored base, the base is rendered from the blank SVG template.
                                    ConvertSvgToPng(currentUser.BasePath + @"\System\Image\DentalChart\" + Name + ".svg", Name, path3);
                                }
                            }


                            var outpath = System.IO.Path.Combine(localPath, Guid.NewGuid().ToString() + "_Final" + Name + ".Jpeg");
                            OverlayImage(path3, Name, EditpathName, outpath);
                            // The composite built from the stored edit layer is not added to
                            // strFiles, although this does not matter because this mode never
                            // uploads.
                            QuadrantLoadImagePatheMaxR = outpath;
                        }
                    }
                }
                else if (imageType == "MaxL")
                {
                    // Preview refresh for the left maxillary tab, following the same steps as
                    // MaxR.
                    if (view.MaxL.Source != null)
                    {
                        string imageFilePath = view.MaxL.Source.ToString().Replace("file:///", "");
                        imageFilePath = imageFilePath.Replace("/", @"\");
                        view.MaxL.Source = ImageRelease(imageFilePath);
                        imageFilePath = view.MaxL.Source.ToString().Replace("file:///", "");
                        imageFilePath = imageFilePath.Replace("/", @"\");
                        string Name = patientType + DenType + "MaxL";
                        string path = System.IO.Path.Combine(localPath, Name + ".Jpeg");
                        if (imageFilePath.Contains("_Final") == false)
                        {
                            try
                            {
                                DispatcherTimer timer = new DispatcherTimer();
                                timer.Interval = TimeSpan.FromSeconds(2);
                                timer.Start();
                                timer.Tick += (s, args) =>
                                {
                                    // As with MaxR, the timer stops before copying, so the
                                    // CPMaxL.Jpeg base copy runs once, about 2 seconds after this
                                    // call.
                                    timer.Stop();
                                    File.Copy(imageFilePath, path, true);
                                    strFiles.Add(path);
                                };
                            }
                            catch { }
                        }
                        string Name1 = string.Empty;
                        foreach (var file in dinfo.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                        {
                            if (file.Name.Contains("Edit" + patientType + DenType + "MaxL_"))
                            {
                                Name1 = file.Name;
                                break;
                            }
                        }
                        string FilePath = System.IO.Path.Combine(localPath, Name1);
                        // The chart edit file for MaxL, for example "EditCPMaxL.Jpeg", is only the
                        // fallback when Temp has no "EditCPMaxL_" file.
                        var PathUrl = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), view.rcbPatient.SelectedValue.ToString(), "Edit" + Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                        QuadrantLoadImagePatheMaxL = string.Empty;
                        if (File.Exists(FilePath))
                        {
                            string EditpathName = System.IO.Path.Combine(localPath, "Edit" + Name + "_" + Guid.NewGuid().ToString() + ".jpeg");
                            File.Copy(FilePath, EditpathName, true);
                            strFiles.Add(EditpathName);

                            var path3 = System.IO.Path.Combine(localPath, Guid.NewGuid().ToString() + "_" + Name + ".Jpeg");

                            // save new image of ecxisting file
                            if (imageFilePath.Contains("_Final") == false)
                            {
                                File.Copy(imageFilePath, path3, true);
                            }
                            else
                            {
                                var sourcePath3 = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(),
                                    view.rcbPatient.SelectedValue.ToString(), Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                                if (File.Exists(sourcePath3))
                                {
                                    File.Copy(sourcePath3, path3, true);
                                }
                                else
                                {
                                    string basePathImage = string.Empty;
                                    basePathImage = currentUser.BasePath + @"\System\Image\DentalChart\" + Name + ".svg";
                                    ConvertSvgToPng(basePathImage, Name, path3);
                                }
                            }

                            // Each preview writes a new "<guid>_FinalCPMaxL.Jpeg". Older preview
                            // composites stay in Temp, because the cleanup at the top removes only
                            // "_Edit" names and the "_CPMaxL" base scan does not match
                            // "_FinalCPMaxL".
                            var outpath = System.IO.Path.Combine(localPath, Guid.NewGuid().ToString() + "_Final" + Name + ".Jpeg");
                            OverlayImage(path3, Name, EditpathName, outpath);
                            strFiles.Add(outpath);
                            QuadrantLoadImagePatheMaxL = outpath;
                        }
                        else if (File.Exists(PathUrl))
                        {
                            string EditpathName = System.IO.Path.Combine(localPath, "Edit" + Name + "_" + Guid.NewGuid().ToString() + ".jpeg");
                            File.Copy(PathUrl, EditpathName, true);
                            strFiles.Add(EditpathName);

                            var path3 = System.IO.Path.Combine(localPath,Guid.NewGuid().ToString()  + "_" + Name + ".Jpeg");

                            // save new image of ecxisting file
                            if (imageFilePath.Contains("_Final") == false)
                            {
                                File.Copy(imageFilePath, path3, true);
                            }
                            else
                            {
                                var sourcePath3 = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(),
                                                       view.rcbPatient.SelectedValue.ToString(), Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);

                                if (File.Exists(sourcePath3))
                                {
                                    File.Copy(sourcePath3, path3, true);
                                }
                                else
                                {
                                    // With no stored base, the base is rendered from the blank SVG template.
                                    ConvertSvgToPng(currentUser.BasePath + @"\System\Image\DentalChart\" + Name + ".svg", Name, path3);
                                }
                            }


                            var outpath = System.IO.Path.Combine(localPath, Guid.NewGuid().ToString() + "_Final" + Name + ".Jpeg");
                            OverlayImage(path3, Name, EditpathName, outpath);
                            // The property now points to the composite built from the chart's edit
                            // file, even though that composite is not in strFiles.
                            QuadrantLoadImagePatheMaxL = outpath;
                        }
                    }
                }
                else if (imageType == "ManR")
                {
                    // Preview refresh for the right mandibular tab, following the same steps as
                    // MaxR.
                    if (view.ManR.Source != null)
                    {
                        string imageFilePath = view.ManR.Source.ToString().Replace("file:///", "");
                        imageFilePath = imageFilePath.Replace("/", @"\");
                        view.ManR.Source = ImageRelease(imageFilePath);
                        imageFilePath = view.ManR.Source.ToString().Replace("file:///", "");
                        imageFilePath = imageFilePath.Replace("/", @"\");
                        string Name = patientType + DenType + "ManR";
                        string path = System.IO.Path.Combine(localPath, Name + ".Jpeg");
                        if (imageFilePath.Contains("_Final") == false)
                        {
                            try
                            {
                                DispatcherTimer timer = new DispatcherTimer();
                                timer.Interval = TimeSpan.FromSeconds(2);
                                timer.Start();
                                timer.Tick += (s, args) =>
                                {
                                    timer.Stop();
                                    File.Copy(imageFilePath, path, true);
                                    strFiles.Add(path);
                                };
                            }
                            catch { }
                        }
                        string Name1 = string.Empty;
                        foreach (var file in dinfo.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                        {
                            if (file.Name.Contains("Edit" + patientType + DenType + "ManR_"))
                            {
                                Name1 = file.Name;
                                break;
                            }
                        }
                        string FilePath = System.IO.Path.Combine(localPath, Name1);
                        var PathUrl = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), view.rcbPatient.SelectedValue.ToString(), "Edit" + Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                        QuadrantLoadImagePatheManR = string.Empty;
                        if (File.Exists(FilePath))
                        {
                            string EditpathName = System.IO.Path.Combine(localPath, "Edit" + Name + "_" + Guid.NewGuid().ToString() + ".jpeg");
                            File.Copy(FilePath, EditpathName, true);
                            strFiles.Add(EditpathName);

                            var path3 = System.IO.Path.Combine(localPath,Guid.NewGuid().ToString()  + "_" + Name + ".Jpeg");

                            // save new image of ecxisting file
                            if (imageFilePath.Contains("_Final") == false)
                            {
                                File.Copy(imageFilePath, path3, true);
                            }
                            else
                            {
                                var sourcePath3 = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(),
                                    view.rcbPatient.SelectedValue.ToString(), Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                                if (File.Exists(sourcePath3))
                                {
                                    File.Copy(sourcePath3, path3, true);
                                }
                                else
                                {
                                    string basePathImage = string.Empty;
                                    basePathImage = currentUser.BasePath + @"\System\Image\DentalChart\" + Name + ".svg";
                                    ConvertSvgToPng(basePathImage, Name, path3);
                                }
                            }

                            // This name, for example "<guid>_FinalCPManR.Jpeg", contains "_Final".
                            // If the image control is later pointed at it, the next call treats
                            // the display as a composite and looks for the base elsewhere.
                            var outpath = System.IO.Path.Combine(localPath, Guid.NewGuid().ToString() + "_Final" + Name + ".Jpeg");
                            OverlayImage(path3, Name, EditpathName, outpath);
                            strFiles.Add(outpath);
                            QuadrantLoadImagePatheManR = outpath;
                        }
                        else if (File.Exists(PathUrl))
                        {
                            string EditpathName = System.IO.Path.Combine(localPath, "Edit" + Name + "_" + Guid.NewGuid().ToString() + ".jpeg");
                            File.Copy(PathUrl, EditpathName, true);
                            strFiles.Add(EditpathName);

                            var path3 =System.IO.Path.Combine(localPath,Guid.NewGuid().ToString()  + "_" + Name + ".Jpeg");

                            // save new image of ecxisting file
                            if (imageFilePath.Contains("_Final") == false)
                            {
                                File.Copy(imageFilePath, path3, true);
                            }
                            else
                            {
                                var sourcePath3 = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(),
                                                               view.rcbPatient.SelectedValue.ToString(), Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);

                                if (File.Exists(sourcePath3))
                                {
                                    File.Copy(sourcePath3, path3, true);
                                }
                                else
                                {
                                    // With no stored base, the base is rendered from the blank SVG template.
                                    ConvertSvgToPng(currentUser.BasePath + @"\System\Image\DentalChart\" + Name + ".svg", Name, path3);
                                }
                            }


                            var outpath = System.IO.Path.Combine(localPath, Guid.NewGuid().ToString() + "_Final" + Name + ".Jpeg");
                            OverlayImage(path3, Name, EditpathName, outpath);
                            // As for the other tabs, the composite from the chart's edit layer
                            // becomes the ManR preview path without being listed in strFiles.
                            QuadrantLoadImagePatheManR = outpath;
                        }
                    }
                }
                else if (imageType == "ManL")
                {
                    // Preview refresh for the left mandibular tab, following the same steps as
                    // MaxR.
                    if (view.ManL.Source != null)
                    {
                        string imageFilePath = view.ManL.Source.ToString().Replace("file:///", "");
                        imageFilePath = imageFilePath.Replace("/", @"\");
                        view.ManL.Source = ImageRelease(imageFilePath);
                        imageFilePath = view.ManL.Source.ToString().Replace("file:///", "");
                        imageFilePath = imageFilePath.Replace("/", @"\");
                        string Name = patientType + DenType + "ManL";
                        string path = System.IO.Path.Combine(localPath, Name + ".Jpeg");
                        if (imageFilePath.Contains("_Final") == false)
                        {
                            try
                            {
                                DispatcherTimer timer = new DispatcherTimer();
                                timer.Interval = TimeSpan.FromSeconds(2);
                                timer.Start();
                                timer.Tick += (s, args) =>
                                {
                                    timer.Stop();
                                    File.Copy(imageFilePath, path, true);
                                    strFiles.Add(path);
                                };
                            }
                            catch { }
                        }
                        string Name1 = string.Empty;
                        foreach (var file in dinfo.GetFiles().OrderByDescending(f => f.LastWriteTimeUtc))
                        {
                            if (file.Name.Contains("Edit" + patientType + DenType + "ManL_"))
                            {
                                Name1 = file.Name;
                                break;
                            }
                        }
                        string FilePath = System.IO.Path.Combine(localPath, Name1);
                        // The ManL fallback edit file follows the same "Edit" + Name + ".Jpeg"
                        // pattern, for example "EditCPManL.Jpeg".
                        var PathUrl = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(), view.rcbPatient.SelectedValue.ToString(), "Edit" + Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                        QuadrantLoadImagePatheManL = string.Empty;
                        if (File.Exists(FilePath))
                        {
                            string EditpathName = System.IO.Path.Combine(localPath, "Edit" + Name + "_" + Guid.NewGuid().ToString() + ".jpeg");
                            File.Copy(FilePath, EditpathName, true);
                            strFiles.Add(EditpathName);

                           var path3 = System.IO.Path.Combine(localPath,Guid.NewGuid().ToString()  + "_" + Name + ".Jpeg");

                            // save new image of ecxisting file
                            if (imageFilePath.Contains("_Final") == false)
                            {
                                File.Copy(imageFilePath, path3, true);
                            }
                            else
                            {
                                var sourcePath3 = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(),
                                    view.rcbPatient.SelectedValue.ToString(), Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                                if (File.Exists(sourcePath3))
                                {
                                    File.Copy(sourcePath3, path3, true);
                                }
                                else
                                {
                                    string basePathImage = string.Empty;
                                    basePathImage = currentUser.BasePath + @"\System\Image\DentalChart\" + Name + ".svg";
                                    ConvertSvgToPng(basePathImage, Name, path3);
                                }
                            }


                            // Each refresh gives ManL a new guid-prefixed composite, so the image
                            // control never gets a path it already shows.
                            var outpath = System.IO.Path.Combine(localPath, Guid.NewGuid().ToString() + "_Final" + Name + ".Jpeg");
                            OverlayImage(path3, Name, EditpathName, outpath);
                            strFiles.Add(outpath);
                            QuadrantLoadImagePatheManL = outpath;
                        }
                        else if (File.Exists(PathUrl))
                        {
                            string EditpathName = System.IO.Path.Combine(localPath, "Edit" + Name + "_" + Guid.NewGuid().ToString() + ".jpeg");
                            File.Copy(PathUrl, EditpathName, true);
                            strFiles.Add(EditpathName);

                            var path3 = System.IO.Path.Combine(localPath,Guid.NewGuid().ToString()  + "_" + Name + ".Jpeg");

                            // save new image of ecxisting file
                            if (imageFilePath.Contains("_Final") == false)
                            {
                                File.Copy(imageFilePath, path3, true);
                            }
                            else
                            {
                                var sourcePath3 = CommonResource.GetFileFullPath(currentUser.CurrentUser.PracticeID.ToString(),
                                                       view.rcbPatient.SelectedValue.ToString(), Name + ".Jpeg", ChartType.PatientDentalChart.ToString(), view.txtChartID.Text);
                                if (File.Exists(sourcePath3))
                                {
                                    File.Copy(sourcePath3, path3, true);
                                }
                                else
                                {
                                    // With no stored base, the base is rendered from the blank SVG template.
                                    ConvertSvgToPng(currentUser.BasePath + @"\System\Image\DentalChart\" + Name + ".svg", Name, path3);
                                }
                            }


                            var outpath = System.IO.Path.Combine(localPath, Guid.NewGuid().ToString() + "_Final" + Name + ".Jpeg");
                            OverlayImage(path3, Name, EditpathName, outpath);
                            // Only the selected tab's property changes. The other three
                            // QuadrantLoadImagePathe properties keep their values from earlier
                            // calls.
                            QuadrantLoadImagePatheManL = outpath;
                        }
                    }
                }


                // The single-tab branch never calls UploadFiles, so listFileModel is still empty
                // here. Callers get an empty list in this mode, and the visible result is the
                // QuadrantLoadImagePathe* property that was set.
                return listFileModel;
            }
        }
    }
}
