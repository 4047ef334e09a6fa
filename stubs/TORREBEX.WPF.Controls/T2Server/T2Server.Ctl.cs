// Functions of the T2 trading server stand-in (see T2Server.cs) that only the shared controls
// (013) use; their numbers are listed in T2ServerData.xml. Rules:
//   captcha           314322: a new 4-digit login captcha for the token; answers token, check_code
//   captcha_needed    314521: result "true" when the account (fund account or user id) has
//                     need_captcha="1", else "false"
//   agreements        305646/307092: the agreement records (kind agreement) in the func's status
//                     (0 to sign, 1 signed) that match the request fields
//   agreement_text    301445/307093: agreement_clob of the first such agreement's template
//                     (kind agreement_template)
//   agreement_sign    305625: signs the matching unsigned agreements (status 1, with the request's
//                     ip_address and mac_address); none left is an error
//   agreement_release 307094: releases the matching signed agreements (status 2); none is an error
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace TORREBEX.Communication
{
    public partial class T2Server
    {
        private readonly Random captchaRandom = new Random();

        partial void RunMore(XElement f, Row req, ref IEnumerable<Row> rows)
        {
            string status = (string)f.Attribute("status");
            switch ((string)f.Attribute("op"))
            {
                case "captcha":
                    rows = new[] { new Row { ["token"] = req.S("token"), ["check_code"] = captchaRandom.Next(10000).ToString("D4") } };
                    break;
                case "captcha_needed":
                    string account = req.S("account");
                    bool needed = tables["account"].Any(a => (a.S("fund_account") == account || a.S("user_id") == account) && a.S("need_captcha") == "1");
                    rows = new[] { new Row { ["result"] = needed ? "true" : "false" } };
                    break;
                case "agreements":
                    rows = Agreements(req, status).ToList();
                    break;
                case "agreement_text":
                    Row agreement = Agreements(req, status).FirstOrDefault();
                    Row template = agreement == null ? null : tables["record"].FirstOrDefault(r => r.S("kind") == "agreement_template"
                        && r.S("agreement_template_no") == agreement.S("agreement_template_no"));
                    if (template == null)
                        throw new T2Exception(1012, "协议书不存在");
                    rows = new[] { new Row { ["agreement_no"] = agreement.S("agreement_no"), ["agreement_clob"] = template.S("agreement_clob") } };
                    break;
                case "agreement_sign":
                    rows = Mark(req, "0", "1", "没有待签订的协议书");
                    break;
                case "agreement_release":
                    rows = Mark(req, "1", "2", "没有可解除的协议书");
                    break;
                default:
                    RunE3(f, req, ref rows);  // ops of T2Server.E3.cs
                    break;
            }
        }

        partial void RunE3(XElement f, Row req, ref IEnumerable<Row> rows);

        private IEnumerable<Row> Agreements(Row req, string status)
        {
            return Filter(tables["record"], req).Where(r => r.S("kind") == "agreement" && r.S("status") == status);
        }

        private IEnumerable<Row> Mark(Row req, string from, string to, string none)
        {
            var list = Agreements(req, from).ToList();
            if (list.Count == 0)
                throw new T2Exception(1013, none);
            foreach (Row r in list)
            {
                r["status"] = to;
                r["op_ip_address"] = req.S("ip_address");
                r["op_mac_address"] = req.S("mac_address");
                r["op_date"] = today;
            }
            return list.Select(r => new Row(r)).ToList();
        }
    }
}
