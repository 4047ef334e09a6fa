// Stand-ins for the framework's ranking models (COM.Model): one product row of a ranking list
// (SimpStock, updated in place as the ranking refreshes) and the ranking a list shows (FiendRank).
using TORREBEX.WPF.Core;

namespace COM.Model
{
    public partial class SimpStock : ViewModelBase
    {
        private string prodCode, prodName, codeType;
        private decimal lastPx, pxChangeRate, specialValue;

        public string ProdCode { get { return prodCode; } set { prodCode = value; OnPropertyChanged("ProdCode"); } }
        public string ProdName { get { return prodName; } set { prodName = value; OnPropertyChanged("ProdName"); } }
        /// <summary>Quote type (HqTypeCode) of the product.</summary>
        public string CodeType { get { return codeType; } set { codeType = value; OnPropertyChanged("CodeType"); } }
        public decimal LastPx { get { return lastPx; } set { lastPx = value; OnPropertyChanged("LastPx"); } }
        public decimal PxChangeRate { get { return pxChangeRate; } set { pxChangeRate = value; OnPropertyChanged("PxChangeRate"); } }
        /// <summary>The value the ranking sorts by.</summary>
        public decimal SpecialValue { get { return specialValue; } set { specialValue = value; OnPropertyChanged("SpecialValue"); } }
    }

    public partial class FiendRank
    {
        /// <summary>Key of the ranking (also the key of its list style).</summary>
        public string Name { get; set; }
        /// <summary>Title shown over the list.</summary>
        public string TitleName { get; set; }
    }
}
