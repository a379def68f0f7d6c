using Zenleza.OC.Design.Interview.Business.DatasourceObject;

namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
    /// <summary>
    /// A drop-down whose items come from a data source.
    /// </summary>
    public interface IDynamicDropDownElement : ITextInputElement
    {
        DataItemCollection DataSource { get; set; }

        int MaximumResultAmount { get; set; }

        bool LimitToList { get; set; }

        /// <summary>
        /// Binds the data source stored with the question (in Tag) after loading.
        /// </summary>
        void LoadBindData();
    }
}
