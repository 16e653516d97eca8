/*
 * Puts quadrant images into the chart view and renders SVG chart documents into image files in the
 * user's Temp folder. LoadQuadrantImage copies a source image under a fresh GUID name and shows
 * the copy in one of four image controls picked by tab index. TestLoadQuadrantImage shows an image
 * directly in whichever quadrant's paint text box carries the "DisplayEditImage" marker.
 * ConvertSvgToPng and savefile share one pipeline: when the form's creation date is after the date
 * in IsProductionDate, they double the size of every element with id "teeth". They then write the
 * SVG to a temporary file, render it to PNG with ImageMagick, delete the temporary SVG and pass
 * the PNG to saveJpegFile. fillToothColorTestMethod rewrites fill attributes of a document in
 * place.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Windows.Media.Imaging;
using ImageMagick;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Objects.Constants;

namespace EVVETIA.Win.ViewModels.Chart
{
  public partial class AddDentalChartViewModel : GenericFormViewModel
  {
    //ViewModel for form binding
    private void LoadQuadrantImage(int dentitionId, int SpeciesID, string pQuadrantImagePath, int tabindex)
    {
      // Copies the image at pQuadrantImagePath into Temp under a new GUID name and shows the copy
      // in the control picked by tabindex: 1 MaxR, 2 ManR, 3 MaxL, 4 ManL. Any other tabindex
      // copies and shows nothing. The Temp folder must already exist here, since only the SVG
      // methods below create it.
      string psSavePath = currentUser.BasePath + "\\Temp\\";
      string outputpath = string.Empty;
      // SpeciesID 1 uses the C-prefixed file names and a control height of 164; every other
      // species uses F-prefixed names and 174. Within each branch, dentitionId equal to Permanent
      // picks the P name and any other value picks the D name. For example, SpeciesID 2, tab 3 and
      // a non-permanent dentition give <guid>_FDMaxL_Final.Jpeg.
      if (SpeciesID == 1)
      {
        switch (tabindex)
        {
          case 1:
            if (dentitionId == (int)DentitionType.Permanent)
            {
              // The GUID makes every copy a new file name, so repeated loads never hit an existing
              // file, which File.Copy without overwrite would reject.
              outputpath = psSavePath + System.Guid.NewGuid().ToString() + "_CPMaxR_Final.Jpeg";
              File.Copy(pQuadrantImagePath, outputpath);
            }
            else
            {
              outputpath = psSavePath + System.Guid.NewGuid().ToString() + "_CDMaxR_Final.Jpeg";
              File.Copy(pQuadrantImagePath, outputpath);
            }
            // OnLoad makes the bitmap read the whole file during EndInit and serve it from memory,
            // so the copied file is not held open by the image control afterwards.
            BitmapImage MaxRLoadImg = new BitmapImage();
            MaxRLoadImg.BeginInit();
            MaxRLoadImg.CacheOption = BitmapCacheOption.OnLoad;
            MaxRLoadImg.UriSource = new Uri(outputpath, UriKind.Absolute);
            MaxRLoadImg.EndInit();
            View.MaxR.Source = MaxRLoadImg;
            View.MaxR.Height = 164;
            break;
          case 2:
            if (dentitionId == (int)DentitionType.Permanent)
            {
              outputpath = psSavePath + System.Guid.NewGuid().ToString() + "_CPManR_Final.Jpeg";
              File.Copy(pQuadrantImagePath, outputpath);
            }
            else
            {
              outputpath = psSavePath + System.Guid.NewGuid().ToString() + "_CDManR_Final.Jpeg";
              File.Copy(pQuadrantImagePath, outputpath);
            }
            BitmapImage ManRLoadImg = new BitmapImage();
            ManRLoadImg.BeginInit();
            ManRLoadImg.CacheOption = BitmapCacheOption.OnLoad;
            ManRLoadImg.UriSource = new Uri(outputpath, UriKind.Absolute);
            ManRLoadImg.EndInit();
            View.ManR.Source = ManRLoadImg;
            View.ManR.Height = 164;
            break;
          case 3:
            if (dentitionId == (int)DentitionType.Permanent)
            {
              outputpath = psSavePath + System.Guid.NewGuid().ToString() + "_CPMaxL_Final.Jpeg";
              File.Copy(pQuadrantImagePath, outputpath);
            }
            else
            {
              outputpath = psSavePath + System.Guid.NewGuid().ToString() + "_CDMaxL_Final.Jpeg";
              File.Copy(pQuadrantImagePath, outputpath);
            }
            BitmapImage MaxLLoadImg = new BitmapImage();
            MaxLLoadImg.BeginInit();
            MaxLLoadImg.CacheOption = BitmapCacheOption.OnLoad;
            MaxLLoadImg.UriSource = new Uri(outputpath, UriKind.Absolute);
            MaxLLoadImg.EndInit();
            View.MaxL.Source = MaxLLoadImg;
            View.MaxL.Height = 164;
            break;
          case 4:
            if (dentitionId == (int)DentitionType.Permanent)
            {
              outputpath = psSavePath + System.Guid.NewGuid().ToString() + "_CPManL_Final.Jpeg";
              File.Copy(pQuadrantImagePath, outputpath);
            }
            else
            {
              outputpath = psSavePath + System.Guid.NewGuid().ToString() + "_CDManL_Final.Jpeg";
              File.Copy(pQuadrantImagePath, outputpath);
            }
            BitmapImage ManLLoadImg = new BitmapImage();
            ManLLoadImg.BeginInit();
            ManLLoadImg.CacheOption = BitmapCacheOption.OnLoad;
            ManLLoadImg.UriSource = new Uri(outputpath, UriKind.Absolute);
            ManLLoadImg.EndInit();
            View.ManL.Source = ManLLoadImg;
            View.ManL.Height = 164;
            break;
        }
      }
      else
      {
        switch (tabindex)
        {
          case 1:
            if (dentitionId == (int)DentitionType.Permanent)
            {
              outputpath = psSavePath + System.Guid.NewGuid().ToString() + "_FPMaxR_Final.Jpeg";
              File.Copy(pQuadrantImagePath, outputpath);
            }
            else
            {
              outputpath = psSavePath + System.Guid.NewGuid().ToString() + "_FDMaxR_Final.Jpeg";
              File.Copy(pQuadrantImagePath, outputpath);
            }
            // For every tab, the species branch alone decides the control height: 174 here against
            // 164 for SpeciesID 1. Setting it before or after the source gives the same final
            // state.
            View.MaxR.Height = 174;
            BitmapImage FemaleMaxRLoadImg = new BitmapImage();
            FemaleMaxRLoadImg.BeginInit();
            FemaleMaxRLoadImg.CacheOption = BitmapCacheOption.OnLoad;
            FemaleMaxRLoadImg.UriSource = new Uri(outputpath, UriKind.Absolute);
            FemaleMaxRLoadImg.EndInit();
            View.MaxR.Source = FemaleMaxRLoadImg;
            break;
          case 2:
            if (dentitionId == (int)DentitionType.Permanent)
            {
              outputpath = psSavePath + System.Guid.NewGuid().ToString() + "_FPManR_Final.Jpeg";
              File.Copy(pQuadrantImagePath, outputpath);
            }
            else
            {
              outputpath = psSavePath + System.Guid.NewGuid().ToString() + "_FDManR_Final.Jpeg";
              File.Copy(pQuadrantImagePath, outputpath);
            }

            View.ManR.Height = 174;

            BitmapImage FemaleManRLoadImg = new BitmapImage();
            FemaleManRLoadImg.BeginInit();
            FemaleManRLoadImg.CacheOption = BitmapCacheOption.OnLoad;
            FemaleManRLoadImg.UriSource = new Uri(outputpath, UriKind.Absolute);
            FemaleManRLoadImg.EndInit();
            View.ManR.Source = FemaleManRLoadImg;
            break;
          case 3:
            if (dentitionId == (int)DentitionType.Permanent)
            {
              outputpath = psSavePath + System.Guid.NewGuid().ToString() + "_FPMaxL_Final.Jpeg";
              File.Copy(pQuadrantImagePath, outputpath);
            }
            else
            {
              outputpath = psSavePath + System.Guid.NewGuid().ToString() + "_FDMaxL_Final.Jpeg";
              File.Copy(pQuadrantImagePath, outputpath);
            }
            BitmapImage FemaleMaxLLoadImg = new BitmapImage();
            FemaleMaxLLoadImg.BeginInit();
            FemaleMaxLLoadImg.CacheOption = BitmapCacheOption.OnLoad;
            FemaleMaxLLoadImg.UriSource = new Uri(outputpath, UriKind.Absolute);
            FemaleMaxLLoadImg.EndInit();
            View.MaxL.Source = FemaleMaxLLoadImg;
            View.MaxL.Height = 174;
            break;
          case 4:
            if (dentitionId == (int)DentitionType.Permanent)
            {
              outputpath = psSavePath + System.Guid.NewGuid().ToString() + "_FPManL_Final.Jpeg";
              File.Copy(pQuadrantImagePath, outputpath);
            }
            else
            {
              outputpath = psSavePath + System.Guid.NewGuid().ToString() + "_FDManL_Final.Jpeg";
              File.Copy(pQuadrantImagePath, outputpath);
            }
            BitmapImage FemaleManLLoadImg = new BitmapImage();
            FemaleManLLoadImg.BeginInit();
            FemaleManLLoadImg.CacheOption = BitmapCacheOption.OnLoad;
            FemaleManLLoadImg.UriSource = new Uri(outputpath, UriKind.Absolute);
            FemaleManLLoadImg.EndInit();
            View.ManL.Source = FemaleManLLoadImg;
            View.ManL.Height = 174;
            break;
        }
      }
    }

    /// <summary>
    /// Shows pQuadrantImagePath directly, without copying, in the first quadrant whose paint text
    /// box holds "DisplayEditImage", checked in the order MaxR, ManR, MaxL, ManL. Only one quadrant
    /// is updated per call, and if no box holds the marker nothing changes.
    /// </summary>
    private void TestLoadQuadrantImage(int dentitionId, int SpeciesID, string pQuadrantImagePath)
    {
      if (SpeciesID == 1)
      {
        // Clearing the marker after use means a later call moves on to the next marked quadrant
        // instead of redrawing this one.
        if (View.txtMaxRPaint.Text == "DisplayEditImage")
        {
          // Unlike LoadQuadrantImage, the BitmapImage here is built straight from the URI with
          // default cache settings, and the source file is not copied.
          View.MaxR.Source = new BitmapImage(new Uri(pQuadrantImagePath, UriKind.Absolute));
          View.MaxR.Height = 164;
          // Dentition type only changes the left margin of the panel tied to this quadrant:
          // Deciduous gives 18 and any other value gives 16.
          if (dentitionId == (int)DentitionType.Deciduous)
          {
            View.wpl101Upper.Margin = new System.Windows.Thickness(18, 10, 0, 10);
          }
          else
          {
            View.wpl101Upper.Margin = new System.Windows.Thickness(16, 10, 0, 10);
          }
          View.txtMaxRPaint.Text = "";
          return;
        }

        if (View.txtManRPaint.Text == "DisplayEditImage")
        {
          View.ManR.Source = new BitmapImage(new Uri(pQuadrantImagePath, UriKind.Absolute));
          View.ManR.Height = 164;
          if (dentitionId == (int)DentitionType.Deciduous)
          {
            View.wpnl401Upper.Margin = new System.Windows.Thickness(10, 10, 0, 10);
          }
          else
          {
            View.wpnl401Upper.Margin = new System.Windows.Thickness(17, 10, 0, 10);
          }
          View.txtManRPaint.Text = "";
          return;
        }

        if (View.txtMaxLPaint.Text == "DisplayEditImage")
        {
          View.MaxL.Source = new BitmapImage(new Uri(pQuadrantImagePath, UriKind.Absolute));
          View.MaxL.Height = 164;
          if (dentitionId == (int)DentitionType.Deciduous)
          {
            View.wpnl201Upper.Margin = new System.Windows.Thickness(21, 10, 0, 10);
          }
          else
          {
            View.wpnl201Upper.Margin = new System.Windows.Thickness(18, 10, 0, 10);
          }
          View.txtMaxLPaint.Text = "";
          return;
        }

        // This last check needs no return because nothing follows it in this branch.
        if (View.txtManLPaint.Text == "DisplayEditImage")
        {
          View.ManL.Source = new BitmapImage(new Uri(pQuadrantImagePath, UriKind.Absolute));
          View.ManL.Height = 164;
          if (dentitionId == (int)DentitionType.Deciduous)
          {
            View.wpnl301Upper.Margin = new System.Windows.Thickness(19, 10, 0, 10);
          }
          else
          {
            View.wpnl301Upper.Margin = new System.Windows.Thickness(18, 10, 0, 10);
          }
          View.txtManLPaint.Text = "";
        }
      }
      else
      {
        // Other species repeat the same marker checks in the same order, with height 174 and their
        // own margin values.
        if (View.txtMaxRPaint.Text == "DisplayEditImage")
        {
          View.MaxR.Height = 174;
          View.MaxR.Source = new BitmapImage(new Uri(pQuadrantImagePath, UriKind.Absolute));
          // Both dentition types give this panel the same margin; only Deciduous also sets
          // GridMaxR's left margin to 48.
          if (dentitionId == (int)DentitionType.Deciduous)
          {
            View.wpl101Upper.Margin = new System.Windows.Thickness(18, 10, 0, 10);
            View.GridMaxR.Margin = new System.Windows.Thickness(48, 0, 0, 0);
          }
          else
          {
            View.wpl101Upper.Margin = new System.Windows.Thickness(18, 10, 0, 10);
          }
          View.txtMaxRPaint.Text = "";
          return;
        }

        if (View.txtManRPaint.Text == "DisplayEditImage")
        {
          View.ManR.Height = 174;
          View.ManR.Source = new BitmapImage(new Uri(pQuadrantImagePath, UriKind.Absolute));
          if (dentitionId == (int)DentitionType.Deciduous)
          {
            View.wpnl401Upper.Margin = new System.Windows.Thickness(18, 10, 0, 10);
          }
          else
          {
            View.wpnl401Upper.Margin = new System.Windows.Thickness(19, 10, 0, 10);
          }
          View.txtManRPaint.Text = "";
          return;
        }

        if (View.txtMaxLPaint.Text == "DisplayEditImage")
        {
          View.MaxL.Source = new BitmapImage(new Uri(pQuadrantImagePath, UriKind.Absolute));
          View.MaxL.Height = 174;
          if (dentitionId == (int)DentitionType.Deciduous)
          {
            View.wpnl201Upper.Margin = new System.Windows.Thickness(28, 10, 0, 10);
          }
          else
          {
            View.wpnl201Upper.Margin = new System.Windows.Thickness(18, 10, 0, 10);
          }
          View.txtMaxLPaint.Text = "";
          return;
        }

        if (View.txtManLPaint.Text == "DisplayEditImage")
        {
          View.ManL.Source = new BitmapImage(new Uri(pQuadrantImagePath, UriKind.Absolute));
          View.ManL.Height = 174;
          if (dentitionId == (int)DentitionType.Deciduous)
          {
            View.wpnl301Upper.Margin = new System.Windows.Thickness(27, 10, 0, 10);
          }
          else
          {
            View.wpnl301Upper.Margin = new System.Windows.Thickness(18, 10, 0, 10);
          }
          View.txtManLPaint.Text = "";
        }
      }
    }
    /// <summary>
    /// Loads the SVG file and applies the same conditional teeth scaling as savefile. It then
    /// renders the document to PNG in Temp and returns whatever saveJpegFile yields for that PNG
    /// and FilePath.
    /// </summary>
    private string ConvertSvgToPng(string svgFilePath, string FileName, string FilePath)
    {
      XmlDocument doc = new XmlDocument();
      // With validation off and DTDs ignored, SVG files that carry a DOCTYPE load without the
      // parser processing the DTD.
      XmlReaderSettings settings = new XmlReaderSettings
      {
        ValidationType = ValidationType.None,
        DtdProcessing = DtdProcessing.Ignore
      };
      using (Stream svgStream = File.OpenRead(svgFilePath))
      {
        doc.Load(XmlReader.Create(svgStream, settings));
      }
      // IsProductionDate must hold at least three comma-separated integers in year, month, day
      // order. Fewer parts, non-numeric text or an impossible date throw here, before any file is
      // written.
      var txtCreationDate = CommonResource.ParseRdrDateTime(View.txtCreationDate.DateTimeText);
      string[] IsTextDate = IsProductionDate.Split(',');
      int IsYear = Convert.ToInt32(IsTextDate[0]);
      int IsMonth = Convert.ToInt32(IsTextDate[1]);
      int IsDay = Convert.ToInt32(IsTextDate[2]);

      var IsProductionDateLogic = new DateTime(IsYear, IsMonth, IsDay);
      // Only creation dates strictly after the cutoff are scaled, so a chart created on the cutoff
      // day itself keeps its original sizes. Time of day is dropped on both sides.
      if (txtCreationDate.Date > IsProductionDateLogic.Date)
      {
        // Every element anywhere in the document whose id is "teeth" is scaled, not just the first
        // one found.
        var LowerJawFullDentureLowerMax = doc.DocumentElement.SelectNodes("//*[@id='teeth']");
        if (LowerJawFullDentureLowerMax != null)
        {
          foreach (XmlElement element in LowerJawFullDentureLowerMax)
          {
            XmlNode itemWidth = element.Attributes.GetNamedItem("width");
            XmlNode itemHeight = element.Attributes.GetNamedItem("height");
            XmlNode itemenableBackground = element.Attributes.GetNamedItem("enable-background");
            decimal width = 0;
            decimal height = 0;
            if (itemWidth != null)
            {
              // Strips the px unit, doubles the number and writes it back with px: "120px" becomes
              // "240px", and "12.5px" becomes "25.0px" because decimal keeps the scale. The number
              // is parsed with the current culture.
              width = Convert.ToDecimal(itemWidth.Value.Replace("px", string.Empty)) * 2;
              itemWidth.Value = width + "px";
            }
            if (itemHeight != null)
            {
              height = Convert.ToDecimal(itemHeight.Value.Replace("px", string.Empty)) * 2;
              itemHeight.Value = height + "px";
            }
            // enable-background is rebuilt from the doubled values, and a missing width or height
            // leaves 0 in its place. For example, height 80px with no width gives "new 0 0 0 160".
            if (itemenableBackground != null)
            {
              itemenableBackground.Value = "new 0 0 " + width + " " + height;
            }
          }
        }
      }

      // The folder is created on demand so the temporary SVG and PNG have somewhere to go.
      var LowerJawDefualtTempFolder = currentUser.BasePath + "\\Temp";
      if (!Directory.Exists(LowerJawDefualtTempFolder))
      {
        Directory.CreateDirectory(LowerJawDefualtTempFolder);
      }
      var LowerJawDefualtTempLocation = LowerJawDefualtTempFolder + "\\" + Guid.NewGuid().ToString() + ".Png";
      // The temporary SVG shares the PNG's GUID, so ...\Temp\<guid>.Png pairs with
      // ...\Temp\<guid>.svg.
      string tempSvg2 = Path.ChangeExtension(LowerJawDefualtTempLocation, ".svg");

      try
      {
        // The document is written to disk because MagickImage is built from a file path. This way
        // it renders the modified document, not the file originally read.
        doc.Save(tempSvg2);
        using (var image = new MagickImage(tempSvg2))
        {
          try
          {
            image.Format = MagickFormat.Png;
            image.Write(LowerJawDefualtTempLocation);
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
        // The temporary SVG is removed whether rendering worked or not, while the PNG is left for
        // saveJpegFile.
        try
        {
          File.Delete(tempSvg2);
        }
        catch
        {
        }
      }
      return saveJpegFile(LowerJawDefualtTempLocation, FilePath);
    }

    /// <summary>
    /// Runs the same pipeline as ConvertSvgToPng, but starts from an in-memory document that is
    /// modified in place. Calling it twice on one document doubles the teeth sizes twice when the
    /// date check passes.
    /// </summary>
    private string savefile(XmlDocument xmlDocument, string FileName)
    {
      var txtCreationDate = CommonResource.ParseRdrDateTime(View.txtCreationDate.DateTimeText);
      string[] IsTextDate = IsProductionDate.Split(',');
      int IsYear = Convert.ToInt32(IsTextDate[0]);
      int IsMonth = Convert.ToInt32(IsTextDate[1]);
      int IsDay = Convert.ToInt32(IsTextDate[2]);

      DateTime IsProductionDateLogic = new DateTime(IsYear, IsMonth, IsDay);
      if (txtCreationDate.Date > IsProductionDateLogic.Date)
      {
        var LowerJawFullDentureLowerMax = xmlDocument.DocumentElement.SelectNodes("//*[@id='teeth']");
        if (LowerJawFullDentureLowerMax != null)
        {
          foreach (XmlElement element in LowerJawFullDentureLowerMax)
          {
            XmlNode itemWidth = element.Attributes.GetNamedItem("width");
            XmlNode itemHeight = element.Attributes.GetNamedItem("height");
            XmlNode itemenableBackground = element.Attributes.GetNamedItem("enable-background");
            decimal width = 0;
            decimal height = 0;
            if (itemWidth != null)
            {
              width = Convert.ToDecimal(itemWidth.Value.Replace("px", string.Empty)) * 2;
              itemWidth.Value = width + "px";
            }
            if (itemHeight != null)
            {
              height = Convert.ToDecimal(itemHeight.Value.Replace("px", string.Empty)) * 2;
              itemHeight.Value = height + "px";
            }
            if (itemenableBackground != null)
            {
              itemenableBackground.Value = "new 0 0 " + width + " " + height;
            }
          }
        }
      }

      var LowerJawDefualtTempFolder = currentUser.BasePath + "\\Temp";
      if (!Directory.Exists(LowerJawDefualtTempFolder))
      {
        Directory.CreateDirectory(LowerJawDefualtTempFolder);
      }
      var LowerJawDefualtTempLocation = LowerJawDefualtTempFolder + "\\" + Guid.NewGuid().ToString() + ".Png";
      string tempSvg2 = Path.ChangeExtension(LowerJawDefualtTempLocation, ".svg");

      try
      {
        xmlDocument.Save(tempSvg2);
        using (var image = new MagickImage(tempSvg2))
        {
          try
          {
            image.Format = MagickFormat.Png;
            image.Write(LowerJawDefualtTempLocation);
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
          File.Delete(tempSvg2);
        }
        catch
        {
        }
      }
      // The JPEG target is a fresh Temp name ending in the given FileName: FileName "MaxR" gives
      // ...\Temp\<guid>_MaxR.Jpeg. The PNG and this target use different GUIDs.
      return saveJpegFile(LowerJawDefualtTempLocation, LowerJawDefualtTempFolder + "\\" + Guid.NewGuid().ToString() + "_" + FileName + ".Jpeg");
    }

    /// <summary>
    /// Rewrites fill colors of the document in place and returns the same instance. Of the single
    /// entry built here, only CrownColorCode is read, even though all four codes are set.
    /// </summary>
    private XmlDocument fillToothColorTestMethod(XmlDocument xmlDocument)
    {
      try
      {
        EVVETIA.Objects.Models.Master.DiagnosisProcedureColorDetail DiagnosisProcedureObject = new EVVETIA.Objects.Models.Master.DiagnosisProcedureColorDetail();
        System.Collections.Generic.List<EVVETIA.Objects.Models.Master.DiagnosisProcedureColorDetail> colors = new System.Collections.Generic.List<EVVETIA.Objects.Models.Master.DiagnosisProcedureColorDetail>();
        DiagnosisProcedureObject.ID = new Guid();
        DiagnosisProcedureObject.CrownColorCode = "#F8F8E0";
        DiagnosisProcedureObject.RootColorCode = "#F8F8E0";
        DiagnosisProcedureObject.OcclusalColorCode = "#F8F8E0";
        DiagnosisProcedureObject.OutlineColorCode = "#F8F8E0";
        colors.Add(DiagnosisProcedureObject);
        // Only direct children of the root element are visited. SelectNodes("*") returns only
        // elements, so the XmlElement cast in the loop holds.
        XmlNodeList xff = xmlDocument.DocumentElement.SelectNodes("*");
        if (xff != null)
        {
          foreach (XmlElement element in xff)
          {
            XmlNode fillColorKey1 = element.Attributes.GetNamedItem("fill");//crown
            // A child with its own fill gets recolored at the check below. A child without one
            // instead has every descendant path whose fill is present and non-empty recolored.
            if (fillColorKey1 == null)
            {
              XmlNodeList pathColors = element.GetElementsByTagName("path");
              for (int x = 0; x < pathColors.Count; x++)
              {
                fillColorKey1 = pathColors.Item(x).Attributes.GetNamedItem("fill");//crown
                var CrownColor = colors.FirstOrDefault();
                if (CrownColor != null)
                {
                  if (!string.IsNullOrEmpty(CrownColor.CrownColorCode) && fillColorKey1 != null && !string.IsNullOrEmpty(fillColorKey1.Value))
                  {
                    fillColorKey1.Value = CrownColor.CrownColorCode;
                  }
                }
              }
            }
            // After the path loop this still points at the last path's fill attribute, so that
            // attribute is set again and gets the color even when its value was empty. A child
            // with no paths, or whose last path has no fill, leaves it null and nothing happens.
            if (fillColorKey1 != null)
            {
              var CrownColor = colors.FirstOrDefault();
              if (CrownColor != null)
              {
                if (!string.IsNullOrEmpty(CrownColor.CrownColorCode))
                {
                  fillColorKey1.Value = CrownColor.CrownColorCode;
                }
              }
            }
          }
        }

      }
      catch(Exception ex)
      {
        // Any failure is rethrown as a plain Exception carrying only the original message, so the
        // original exception type and stack trace do not reach the caller.
        throw new Exception(ex.Message);
      }
      return xmlDocument;
    }
  }
}
