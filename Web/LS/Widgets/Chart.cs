using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Newtonsoft.Json;

namespace LS.Widgets
{
    public static class Chart
    {
        private static readonly JsonSerializerSettings Js = new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeHtml };

        /// <summary>
        /// The chart widget: saves its settings when its Save button posted them, fills its setting controls,
        /// reads the chosen report (a view named in tsysreports) and makes the chart's series and options (flot: bars or lines)
        /// from the report's first column (labels) and its first numeric column (else the rows per label).
        /// </summary>
        public static void Load(ref HtmlForm WidgetForm, ref string MyCount, ref string MyUrl, ref List<string> chartdata, ref string chartoptions,
            ref string charttypeselected, ref DataTable data, ref string error, ref int height, ref string legend, ref string legendposition,
            ref bool showdata, ref bool showlegend, ref string ticks, ref string title, ref CheckBox chkdatatable, ref CheckBox chkShowlegend,
            ref DropDownList drplegendposition, ref DropDownList report, ref TextBox txtheight, ref RadioButtonList charttype, ref DataGrid tabledata,
            ref TextBox txtshowtop, ref IEnumerable<string> CustomColors)
        {
            var widget = (BaseControl)WidgetForm.TemplateControl;
            WidgetForm.Action = widget.FormAction;
            DataTable reports = DB.ExecuteDataset("SELECT Reportquery, Reporttitle FROM tsysreports ORDER BY Reporttitle");
            if (WidgetActions.IsSaving(widget))
            {
                var form = HttpContext.Current.Request.Form;
                int number;
                string posted = form[report.UniqueID];
                WidgetActions.SaveSettings(widget.WidgetID, new Dictionary<string, string>
                {
                    ["report"] = reports.Select().Any(r => r["Reportquery"].ToString() == posted) ? posted : "",
                    ["charttype"] = form[charttype.UniqueID] ?? "",
                    ["showlegend"] = form[chkShowlegend.UniqueID] != null ? "1" : "0",
                    ["legendposition"] = form[drplegendposition.UniqueID] ?? "",
                    ["height"] = int.TryParse(form[txtheight.UniqueID], out number) && number > 0 ? number.ToString() : "",
                    ["showtop"] = int.TryParse(form[txtshowtop.UniqueID], out number) && number > 0 ? number.ToString() : "",
                    ["showdata"] = form[chkdatatable.UniqueID] != null ? "1" : "0",
                });
            }
            var settings = WidgetActions.GetSettings(widget.WidgetID);
            string view = WidgetActions.Get(settings, "report", "");
            charttypeselected = WidgetActions.Get(settings, "charttype", "bar");
            showlegend = WidgetActions.Get(settings, "showlegend", "1") == "1";
            legendposition = WidgetActions.Get(settings, "legendposition", "ne");
            height = int.Parse(WidgetActions.Get(settings, "height", height.ToString()));
            int top = int.Parse(WidgetActions.Get(settings, "showtop", "10"));
            showdata = WidgetActions.Get(settings, "showdata", "0") == "1";

            foreach (DataRow row in reports.Rows)
            {
                report.Items.Add(new ListItem(row["Reporttitle"].ToString(), row["Reportquery"].ToString()) { Selected = row["Reportquery"].ToString() == view });
            }
            foreach (string type in new[] { "bar", "line" })
            {
                charttype.Items.Add(new ListItem(Tr.Do(CultureInfo.InvariantCulture.TextInfo.ToTitleCase(type)), type) { Selected = type == charttypeselected });
            }
            foreach (string position in new[] { "ne", "nw", "se", "sw" })
            {
                drplegendposition.Items.Add(new ListItem(position, position) { Selected = position == legendposition });
            }
            chkShowlegend.Checked = showlegend;
            chkdatatable.Checked = showdata;
            txtheight.Text = height.ToString();
            txtshowtop.Text = top.ToString();

            DataRow chosen = reports.Select().FirstOrDefault(r => r["Reportquery"].ToString() == view);
            if (chosen == null)
            {
                error = Tr.Do("Choose a report and save the settings.");
                return;
            }
            title = chosen["Reporttitle"].ToString();
            MyUrl = General.PathPrefix() + "report.aspx?det=" + HttpUtility.UrlEncode(view) + "&title=" + HttpUtility.UrlEncode(title);
            try
            {
                data = DB.ExecuteDataset("SELECT * FROM [" + view.Replace("]", "]]") + "]");
            }
            catch (Exception ex)
            {
                error = Tr.Do("The report could not be read:") + " " + ex.Message;
                return;
            }
            MyCount = data.Rows.Count.ToString();
            while (data.Rows.Count > top)
            {
                data.Rows.RemoveAt(top);
            }
            tabledata.Visible = showdata;
            tabledata.DataSource = data;
            tabledata.DataBind();

            // Labels from the first column; values from the first column whose values are all numbers, else the rows per label.
            double number2;
            DataTable rows = data;
            string name = title;
            DataColumn values = rows.Columns.Cast<DataColumn>().Skip(1).FirstOrDefault(c => rows.Rows.Count > 0 && rows.Select().All(r => double.TryParse(r[c].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out number2)));
            var points = new List<KeyValuePair<string, double>>();
            foreach (DataRow row in data.Rows)
            {
                string label = data.Columns.Count > 0 ? row[0].ToString() : "";
                double value = values != null ? double.Parse(row[values].ToString(), CultureInfo.InvariantCulture) : 1;
                int index = points.FindIndex(p => p.Key == label);
                if (values == null && index >= 0) points[index] = new KeyValuePair<string, double>(label, points[index].Value + 1);
                else points.Add(new KeyValuePair<string, double>(label, value));
            }
            legend = JsonConvert.SerializeObject(new { show = showlegend, position = legendposition }, Js);
            // flot measures an axis's label height without its first and last tick: empty ticks at both ends.
            ticks = JsonConvert.SerializeObject(new[] { new object[] { -0.5, "" } }.Concat(points.Select((p, i) => new object[] { i, p.Key }))
                .Concat(new[] { new object[] { points.Count - 0.5, "" } }), Js);
            string colors = CustomColors.Any() ? ", \"colors\": " + JsonConvert.SerializeObject(CustomColors, Js) : "";
            string shape = charttypeselected == "line" ? "\"lines\": {\"show\": true}, \"points\": {\"show\": true}" : "\"bars\": {\"show\": true, \"barWidth\": 0.6, \"align\": \"center\"}";
            chartdata = new List<string> { JsonConvert.SerializeObject(new { label = name, data = points.Select((p, i) => new object[] { i, p.Value }) }, Js) };
            chartoptions = "{\"series\": {" + shape + "}, \"xaxis\": {\"ticks\": " + ticks + ", \"autoScale\": \"none\", \"min\": -0.5, \"max\": " + (points.Count - 0.5).ToString(CultureInfo.InvariantCulture) + "}, \"yaxis\": {\"min\": 0}, \"legend\": " + legend + colors + "}";
        }
    }
}
