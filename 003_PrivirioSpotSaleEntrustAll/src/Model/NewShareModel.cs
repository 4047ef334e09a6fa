/*
 * Holds one row of new-share subscription data as plain auto-properties and turns it into a single
 * line of text. Setting a property here never calls into the base class, so nothing in this type
 * announces the change.
 */
using System;
using System.Windows;
using TORREBEX.WPF.Core;
using System.Globalization;

namespace Privirio.SpotSale.EntrustAll.Model
{
    class NewShareModel : TORREBEX.WPF.Core.ViewModelBase
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 申购单位
        /// </summary>
        public int ExchangeUnit { get; set; }
        /// <summary>
        /// 市场代码
        /// </summary>
        public string MarketId { get; set; }
        /// <summary>
        /// 产品代码
        /// </summary>
        public string ProdCode { get; set; }
        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProdName { get; set; }
        /// <summary>
        /// 最高申报量
        /// </summary>
        public decimal ApplyMaxAmount { get; set; }
        /// <summary>
        /// 中签率
        /// </summary>
        public decimal ApplyRate { get; set; }
        /// <summary>
        /// 申报价格
        /// </summary>
        public decimal IssuePrice { get; set; }
        /// <summary>
        /// 认购个数
        /// </summary>
        public int Unit { get; set; }
        /// <summary>
        /// The text leaves out Index and ExchangeUnit, so two rows that differ only in those print
        /// the same.
        /// </summary>
        public override string ToString()
        {
            // With the invariant culture, decimals keep a period separator on any machine locale,
            // so an ApplyRate of 0.05 prints "0.05" and not "0,05".
            return string.Format(CultureInfo.InvariantCulture, "MarketId: {0}, ProdCode: {1}, ProdName: {2}, ApplyMaxAmount: {3}, ApplyRate: {4}, IssuePrice: {5}, Unit: {6}",
               this.MarketId, this.ProdCode, this.ProdName, this.ApplyMaxAmount, this.ApplyRate, this.IssuePrice, this.Unit);
        }
    }
}
