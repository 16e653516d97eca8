namespace EVVETIA.Win.ViewModels.Chart
{
    /// <summary>
    /// View model of the bone and soft tissue summary chart list
    /// (_ListBoneandSoftTissueSummaryChart): the same charts as the chart list, read with this
    /// screen's permission, with search and refresh; a tile opens its chart. The file viewer also keeps one (made without
    /// a context) as the screen to go back to.
    /// </summary>
    public class BoneandSoftTissueSummaryChartViewModel : ListBoneandSoftTissueChartViewModel
    {
        public BoneandSoftTissueSummaryChartViewModel()
        {
        }

        public BoneandSoftTissueSummaryChartViewModel(object context)
            : base(context, "_ListBoneandSoftTissueSummaryChart")
        {
        }
    }
}
