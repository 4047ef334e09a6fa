/*
 * Gives the order page its own hold row type; all column mapping comes from HoldModel's DataRow
 * constructor.
 */
using System.Data;
using Privirio.Continuous.Query;

namespace Privirio.Continuous.Model.Query
{
    /// <summary>
    /// 连续交易持仓行 (下单页持仓表的行)
    /// </summary>
    public class ContinousHold : HoldModel
    {
        public ContinousHold(DataRow row)
            : base(row)
        {
        }
    }
}
