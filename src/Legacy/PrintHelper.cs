/*
 * Turns a JSON list of entries into printed pages of small black marks laid on a millimetre grid,
 * one fixed page per entry, plus short text lines. PrintCarts parses the JSON and copies the page
 * setting into static fields of G. It then either hands off to PrintLandscape or lays out the
 * portrait page itself. Both paths pick the printer, build a FixedDocument and send it to the
 * print queue. GetMark and GetText create the positioned elements and read G.IS_PORTRAIT, so those
 * fields must be set before any page is built.
 */
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;

namespace Dorrovia.Legacy
{
    public static class PrintHelper
    {
        /// <summary>
        /// carts must be a JSON object whose "data" array holds entries with an integer
        /// purchase_amt and a matches array of objects with match_seq, bet_type and home_name.
        /// printName selects the queue, and deviceName starts the footer text.
        /// </summary>
        public static void PrintCarts(string printName, PageSetting pageSetting, string deviceName, string carts)
        {
            #region 화표 정보 가져오기
            JObject jtarray = JObject.Parse(carts);
            JArray jarray = (JArray)jtarray["data"];
            #endregion

            // These static values are read later by PrintLandscape, GetMark and GetText, so they
            // have to be assigned before the branch below.
            G.SELECTED_PRINTER = printName;
            // A null pageSetting gives zero margins. Because null never equals 세로 or 왼쪽, it also
            // means landscape output without the 180-degree turn.
            G.OFFSET_LEFT_MM = pageSetting?.LeftMargin ?? 0;
            G.OFFSET_TOP_MM = pageSetting?.TopMargin ?? 0;
            G.IS_PORTRAIT = pageSetting?.Orientation == PageOrientation.세로;
            G.IS_TOP_LEFT = pageSetting?.Direction == PageDirection.왼쪽;

            //1. 프린터 출력 방향 선택
            if (!G.IS_PORTRAIT)
            {
                // Landscape pages are built entirely by PrintLandscape, and this method only does
                // the portrait layout below.
                PrintLandscape(deviceName, jarray);
                return;
            }

            //2. 프린터 출력 방향 세로
            PrintDialog pd = new PrintDialog();

            //2-2. Print 할 프린터를 찾는다.
            using var printServer = new LocalPrintServer();
            using var printQueues = printServer.GetPrintQueues();
            // The queue is matched by exact name. If none matches, the print dialog lets the user
            // choose, and cancelling it ends the call with nothing printed.
            using var targetQueue = printQueues.FirstOrDefault(p => p.Name == G.SELECTED_PRINTER);

            // 찾은 프린터를 선택
            if (targetQueue != null)
            {
                pd.PrintQueue = targetQueue;
            }
            else
            {
                // 없으면 fallback (사용자에게 선택하게)
                if (!(pd.ShowDialog() == true)) return;
            }

            // 2-3. PrintDocument 준비
            FixedDocument document = new FixedDocument();
            // Every page is sized to the printable area of whichever queue the dialog now holds.
            document.DocumentPaginator.PageSize = new Size(pd.PrintableAreaWidth, pd.PrintableAreaHeight);


            // In portrait, left is the 5 mm step between digit columns. The 3.85 mm step between
            // the three rows of a match appears below as the literal 14.55117895. Positions are in
            // WPF units of 1/96 inch, and 3.779527 converts millimetres into them.
            double left = 18.897635;  // 5 / 25.4 * 96
            double top = 14.55117895;  // 3.85 / 25.4 * 96

            //3. 출력
            if (jarray.Count > 0)
            {
                int cnt = 0;
                // Footer text shared by the pages of this call: the device name and the current
                // time as [hh:mm]-, with a per-page counter starting at 1 appended below.
                string headerTag = deviceName + " " + System.DateTime.Now.ToString("[hh:mm]-");

                // 6. Stamp All Data
                foreach (JObject obj in jarray)
                {
                    cnt++;
                    string footTag = headerTag + cnt.ToString();

                    string line = "";

                    FixedPage fp = new FixedPage();
                    fp.Width = document.DocumentPaginator.PageSize.Width;
                    fp.Height = document.DocumentPaginator.PageSize.Height;

                    var offset_half_col_size = 4;

                    int offset_cols = 0;
                    int tmp_mark;
                    string bet_type = "";                    
                    double row;
                    double col;

                    // Only the hundred-thousands down to the hundreds digits of purchase_amt are
                    // marked further down; lower digits do not appear.
                    int purchase_amt = (int)obj["purchase_amt"];
                    foreach (JObject m in obj["matches"])
                    {
                        int seq = (int)m["match_seq"];
                        bet_type = (string)m["bet_type"];
                        line = "";

                        // The last three digits of match_seq go on three rows 3.85 mm apart,
                        // starting 1.3 mm (4.9133851) into the match's 12.3 mm band. Digit d sits
                        // 12 - d steps of 5 mm from the left margin, so 0 is at 60 mm and 9 at 15
                        // mm. Example: match_seq 305 marks 45 mm, 60 mm and 35 mm.
                        tmp_mark = (seq / 100) % 10;
                        row = (G.OFFSET_TOP_MM) * 3.779527;
                        row += offset_cols * 12.3 * 3.779527;
                        row += 4.9133851;
                        col = (G.OFFSET_LEFT_MM) * 3.779527;
                        col += (12 - tmp_mark) * left;
                        fp.Children.Add(GetMark(col, row));
                        line += tmp_mark.ToString();

                        tmp_mark = (seq / 10) % 10;
                        row += 14.55117895;
                        col = (G.OFFSET_LEFT_MM) * 3.779527;
                        col += (12 - tmp_mark) * left;
                        fp.Children.Add(GetMark(col, row));
                        line += tmp_mark.ToString();

                        tmp_mark = seq % 10;
                        row += 14.55117895;
                        col = (G.OFFSET_LEFT_MM) * 3.779527;
                        col += (12 - tmp_mark) * left;
                        fp.Children.Add(GetMark(col, row));
                        line += tmp_mark.ToString();

                        // Back to the first row of the band for the bet-type mark, which sits in
                        // the 5 mm column. win stays on the first row and lose goes to the third.
                        // Any other value, draw included, lands on the second.
                        row = (G.OFFSET_TOP_MM) * 3.779527;
                        row += offset_cols * 12.3 * 3.779527;
                        row += 4.9133851;
                        

                        if (bet_type != "win")
                        {
                            row += 14.55117895;
                        }

                        if (bet_type == "lose")
                        {
                            row += 14.55117895;
                        }

                        col = (G.OFFSET_LEFT_MM) * 3.779527;
                        col += left;
                        fp.Children.Add( GetMark(col, row));

                        // The text line is the three digits, a letter for the bet type (lose gives
                        // 패, draw gives 무, anything else 승), then up to four characters of
                        // home_name.
                        line += (bet_type == "lose") ? "패" : ((bet_type == "draw") ? "무" : "승");


                        if (((string)m["home_name"]).Length > 4)
                        {
                            line = line + " " + ((string)m["home_name"]).Substring(0, 4);
                        }
                        else
                        {
                            line = line + " " + (string)m["home_name"];
                        }

                        // Text lines sit 162 mm (612.283374) below the top margin. They start 60
                        // mm from the left margin and move 4 mm left per match, and GetText turns
                        // them 90 degrees in portrait.
                        col = (G.OFFSET_LEFT_MM) * 3.779527;
                        col += 12 * left;
                        col -= offset_cols * offset_half_col_size * 3.779527;
                        row = (G.OFFSET_TOP_MM) * 3.779527;
                        row += 612.283374;

                        fp.Children.Add(GetText(col, row, line));

                        offset_cols++;
                    }

                    // The hundred-thousands digit gets a single cell at the left margin, 145 mm
                    // (548.03) down; any non-zero digit there gives the same mark.
                    tmp_mark = (purchase_amt / 100000) % 10;
                    row = (G.OFFSET_TOP_MM) * 3.779527 + 548.0314149999999;
                    col = (G.OFFSET_LEFT_MM) * 3.779527;

                    if (tmp_mark != 0)
                    {
                        fp.Children.Add( GetMark(col, row));
                    }

                    // The ten-thousands, thousands and hundreds digits each take four further 5 mm
                    // cells weighted 5, 3, 2 and 1, and the digit is the sum of the marked weights
                    // (4 is 3 + 1, 9 is 5 + 3 + 1). col keeps advancing across iterations, so the
                    // twelve cells end at 60 mm. Example: 15000 marks the 1-cell of the first
                    // group, the 5-cell of the second, and nothing for the hundreds.
                    for (int i = 4; i > 1; i--)
                    {
                        tmp_mark = (purchase_amt / (int)Math.Pow(10, i)) % 10;
                        col += left;

                        if (tmp_mark >= 5)
                        {
                            fp.Children.Add( GetMark(col, row));
                        }
                        

                        col += left;
                        switch (tmp_mark)
                        {
                            case 3:
                            case 8:
                            case 4:
                            case 9:
                                fp.Children.Add( GetMark(col, row));
                                break;
                        }


                        col += left;
                        if (tmp_mark == 2 || tmp_mark == 7)
                        {
                            fp.Children.Add( GetMark(col, row));
                        }

                        col += left;
                        switch (tmp_mark)
                        {
                            case 1:
                            case 6:
                            case 4:
                            case 9:
                                fp.Children.Add( GetMark(col, row));
                                break;
                        }

                    }

                    // Footer text goes on the same 162 mm line as the match text, 44 mm
                    // (166.299188) from the left margin.
                    col = (G.OFFSET_LEFT_MM) * 3.779527;
                    col += 12 * left;
                    col -= 166.299188;
                    row = (G.OFFSET_TOP_MM) * 3.779527;
                    row += 612.283374;

                    fp.Children.Add( GetText(col, row, footTag));


                    col -= 15.118108;
                    PageContent pageContent = new PageContent();
                    // With direction 왼쪽, the whole page is turned 180 degrees about a point 32 mm
                    // right of and 90 mm below the margins.
                    if (G.IS_TOP_LEFT)
                    {
                        RotateTransform rotation = new RotateTransform(180, (G.OFFSET_LEFT_MM + 32) * 3.779527, (G.OFFSET_TOP_MM + 90) * 3.779527);
                        fp.RenderTransform = rotation;
                    }

                    ((IAddChild)pageContent).AddChild(fp);
                    // Each entry in data becomes its own page, in input order.
                    document.Pages.Add(pageContent);
                }
            }
            else
            {
                //기본 판

                FixedPage fp = new FixedPage();
                // With no entries, a single page is built that marks every digit, bet-type and
                // amount cell of ten match bands.
                fp.Width = document.DocumentPaginator.PageSize.Width;
                fp.Height = document.DocumentPaginator.PageSize.Height;


                double col;
                double row;
                // i picks the 12.3 mm band and j the digit, so column 12 - j gets all three rows
                // of every band.
                for (int i = 0; i < 10; i++)
                {
                    for (int j = 0; j < 10; j++)
                    {
                        row = (G.OFFSET_TOP_MM) * 3.779527;
                        row += i * 12.3 * 3.779527;
                        col = (G.OFFSET_LEFT_MM) * 3.779527;
                        row += 4.9133851;
                        col += (12 - j) * left;
                        fp.Children.Add( GetMark(col, row));
                        row += 14.55117895;
                        fp.Children.Add( GetMark(col, row));
                        row += 14.55117895;
                        fp.Children.Add( GetMark(col, row));
                    }

                    row = (G.OFFSET_TOP_MM) * 3.779527;
                    row += i * 12.3 * 3.779527;
                    row += 4.9133851;
                    col = (G.OFFSET_LEFT_MM) * 3.779527;
                    col += left;
                    fp.Children.Add( GetMark(col, row));
                    row += 14.55117895;
                    fp.Children.Add( GetMark(col, row));
                    row += 14.55117895;
                    fp.Children.Add( GetMark(col, row));

                }

                // All thirteen amount cells are marked: the hundred-thousands cell followed by
                // three groups of four.
                row = (G.OFFSET_TOP_MM) * 3.779527 + 548.0314149999999;
                col = (G.OFFSET_LEFT_MM) * 3.779527;
                fp.Children.Add( GetMark(col, row));
                for (int i = 4; i > 1; i--)
                {
                    col += left;
                    fp.Children.Add( GetMark(col, row));
                    col += left;
                    fp.Children.Add( GetMark(col, row));
                    col += left;
                    fp.Children.Add( GetMark(col, row));
                    col += left;
                    fp.Children.Add( GetMark(col, row));

                }

                PageContent pageContent = new PageContent();
                if (G.IS_TOP_LEFT)
                {
                    RotateTransform rotation = new RotateTransform(180, (G.OFFSET_LEFT_MM + 32) * 3.779527, (G.OFFSET_TOP_MM + 90) * 3.779527);
                    fp.RenderTransform = rotation;
                }

                ((IAddChild)pageContent).AddChild(fp);
                document.Pages.Add(pageContent);

            }


            #region 화면에 표시
            DocumentViewer dv = new DocumentViewer();
            dv.Document = document;
            #endregion

            // Printing goes to pd.PrintQueue, which is either the queue matched by name or the one
            // picked in the dialog.
            pd.PrintDocument(document.DocumentPaginator, "My OCR document");
        }

        /// <summary>
        /// Landscape counterpart of the portrait layout in PrintCarts, using the same grid with the
        /// axes swapped so that matches advance across the page and digits run down it. It relies
        /// on G.SELECTED_PRINTER and the margin and direction values PrintCarts has already set.
        /// </summary>
        private static void PrintLandscape(string deviceName, JArray jarray)
        {
            PrintDialog pd = new PrintDialog();

            //2-2. Print 할 프린터를 찾는다.
            using var printServer = new LocalPrintServer();
            using var printQueues = printServer.GetPrintQueues();
            using var targetQueue = printQueues.FirstOrDefault(p => p.Name == G.SELECTED_PRINTER);

            if (targetQueue != null)
            {
                pd.PrintQueue = targetQueue;
            }
            else
            {
                if (!(pd.ShowDialog() == true)) return;
            }

            // 2-3. PrintDocument 준비
            FixedDocument document = new FixedDocument();
            document.DocumentPaginator.PageSize = new Size(pd.PrintableAreaWidth, pd.PrintableAreaHeight);



            // The names swap meaning compared with the portrait code: top is the 5 mm step between
            // digit rows, and left is the 3.85 mm step between the three columns of a match.
            double top = 18.897635;  // 5 / 25.4 * 96
            double left = 14.55117895;  // 3.85 / 25.4 * 96


            //3. 출력
            if (jarray.Count > 0)
            {
                int cnt = 0;
                string headerTag = deviceName + " " + System.DateTime.Now.ToString("[hh:mm]-");

                // 6. Stamp All Data
                foreach (JObject obj in jarray)
                {
                    cnt++;
                    string footTag = headerTag + cnt.ToString();

                    string line = "";

                    FixedPage fp = new FixedPage();
                    fp.Width = document.DocumentPaginator.PageSize.Width;
                    fp.Height = document.DocumentPaginator.PageSize.Height;

                    var offset_half_col_size = 4;

                    int offset_cols = 0;
                    int tmp_mark;
                    string bet_type = "";
                    double row;
                    double col;

                    int purchase_amt = (int)obj["purchase_amt"];
                    foreach (JObject m in obj["matches"])
                    {
                        int seq = (int)m["match_seq"];
                        bet_type = (string)m["bet_type"];
                        line = "";

                        // Match k's band starts k × 12.3 mm plus 1.3 mm right of the left margin,
                        // and its three digits sit in columns 3.85 mm apart. Digit d goes d × 5 mm
                        // down from the top margin, so 0 is on the margin line and 9 is at 45 mm.
                        tmp_mark = (seq / 100) % 10;
                        col = (G.OFFSET_LEFT_MM) * 3.779527;
                        col += (offset_cols) * (12.3) * 3.779527;
                        col += 4.9133851;
                        row = (G.OFFSET_TOP_MM) * 3.779527;
                        row += tmp_mark * top;
                        fp.Children.Add(GetMark(col, row));
                        line += tmp_mark.ToString();

                        tmp_mark = (seq / 10) % 10;
                        col += 14.55117895;
                        row = (G.OFFSET_TOP_MM) * 3.779527;
                        row += tmp_mark * top;
                        fp.Children.Add(GetMark(col, row));
                        line += tmp_mark.ToString();

                        tmp_mark = seq % 10;
                        col += 14.55117895;
                        row = (G.OFFSET_TOP_MM) * 3.779527;
                        row += tmp_mark * top;
                        fp.Children.Add(GetMark(col, row));
                        line += tmp_mark.ToString();

                        // The bet-type mark is 55 mm down (11 × top). It goes in the first column
                        // of the band for win, the third for lose, and the second for any other
                        // value.
                        col = (G.OFFSET_LEFT_MM) * 3.779527;
                        col += (offset_cols) * (12.3) * 3.779527;
                        col += 4.9133851;

                        if (bet_type != "win")
                        {
                            col += 14.55117895;
                        }

                        if (bet_type == "lose")
                        {
                            col += 14.55117895;
                        }

                        row = (G.OFFSET_TOP_MM) * 3.779527;
                        row += 11 * top;
                        fp.Children.Add(GetMark(col, row));

                        line += (bet_type == "lose") ? "패" : ((bet_type == "draw") ? "무" : "승");

                        if (((string)m["home_name"]).Length > 4)
                        {
                            line = line + " " + ((string)m["home_name"]).Substring(0, 4);
                        }
                        else
                        {
                            line = line + " " + (string)m["home_name"];
                        }

                        // Text is not rotated in landscape; lines sit 162 mm right of the left
                        // margin and move 4 mm down per match.
                        row = (G.OFFSET_TOP_MM) * 3.779527;
                        row += (offset_cols) * offset_half_col_size * 3.779527;
                        col = (G.OFFSET_LEFT_MM) * 3.779527;
                        col += 612.283374;

                        fp.Children.Add(GetText(col, row, line));

                        offset_cols++;
                    }

                    // The amount cells form a vertical strip 145 mm right of the left margin, with
                    // the hundred-thousands cell 60 mm down.
                    tmp_mark = (purchase_amt / 100000) % 10;
                    col = (G.OFFSET_LEFT_MM) * 3.779527;
                    col += 548.0314149999999;
                    row = (G.OFFSET_TOP_MM) * 3.779527;
                    row += 12 * top;

                    if (tmp_mark != 0)
                    {
                        fp.Children.Add(GetMark(col, row));
                    }

                    // Same 5, 3, 2, 1 weighting as in portrait, but each step moves 5 mm up, so
                    // the last of the twelve cells lands on the top margin line.
                    for (int i = 4; i > 1; i--)
                    {
                        tmp_mark = (purchase_amt / (int)Math.Pow(10, i)) % 10;


                        row -= top;
                        if (tmp_mark >= 5)
                        {
                            fp.Children.Add(GetMark(col, row));
                        }
                        

                        row -= top;
                        switch (tmp_mark)
                        {

                            case 3:
                            case 8:
                            case 4:
                            case 9:
                                fp.Children.Add(GetMark(col, row));
                                break;
                        }


                        row -= top;
                        if (tmp_mark == 2 || tmp_mark == 7)
                        {
                            fp.Children.Add(GetMark(col, row));
                        }

                        row -= top;
                        switch (tmp_mark)
                        {
                            case 1:
                            case 6:
                            case 4:
                            case 9:
                                fp.Children.Add(GetMark(col, row));
                                break;
                        }

                    }

                    // Footer text sits 44 mm below the top margin in the 162 mm column.
                    row = (G.OFFSET_TOP_MM) * 3.779527;
                    row += 166.299188;
                    col = (G.OFFSET_LEFT_MM) * 3.779527;
                    col += 612.283374;

                    fp.Children.Add(GetText(col, row, footTag));
                    
                    

                    row += 15.118108;
                    PageContent pageContent = new PageContent();
                    if (G.IS_TOP_LEFT)
                    {
                        // The 180-degree turn here uses a point 90 mm right of and 32 mm below the
                        // margins.
                        RotateTransform rotation = new RotateTransform(180, (G.OFFSET_LEFT_MM + 90) * 3.779527, (G.OFFSET_TOP_MM + 32) * 3.779527);
                        fp.RenderTransform = rotation;
                    }

                    ((IAddChild)pageContent).AddChild(fp);
                    document.Pages.Add(pageContent);
                }
            }
            else
            {
                //기본 판

                FixedPage fp = new FixedPage();
                fp.Width = document.DocumentPaginator.PageSize.Width;
                fp.Height = document.DocumentPaginator.PageSize.Height;


                double col;
                double row;
                // Empty input again gives one page with every digit, bet-type and amount cell of
                // ten bands marked.
                for (int i = 0; i < 10; i++)
                {
                    for (int j = 0; j < 10; j++)
                    {
                        col = (G.OFFSET_LEFT_MM) * 3.779527;
                        col += i * 12.3 * 3.779527;
                        col += 4.9133851;
                        row = (G.OFFSET_TOP_MM) * 3.779527;
                        row += j * top;
                        fp.Children.Add(GetMark(col, row));
                        col += left;
                        fp.Children.Add(GetMark(col, row));
                        col += left;
                        fp.Children.Add(GetMark(col, row));
                    }

                    col = (G.OFFSET_LEFT_MM) * 3.779527;
                    col += i * 12.3 * 3.779527;
                    col += 4.9133851;
                    row = (G.OFFSET_TOP_MM) * 3.779527;
                    row += 11 * top;
                    fp.Children.Add(GetMark(col, row));
                    col += left;
                    fp.Children.Add(GetMark(col, row));
                    col += left;
                    fp.Children.Add(GetMark(col, row));

                }

                col = (G.OFFSET_LEFT_MM) * 3.779527;
                col += 548.0314149999999;
                row = (G.OFFSET_TOP_MM) * 3.779527;
                row += 12 * top;
                fp.Children.Add(GetMark(col, row));
                for (int i = 4; i > 1; i--)
                {
                    row -= top;
                    fp.Children.Add(GetMark(col, row));
                    row -= top;
                    fp.Children.Add(GetMark(col, row));
                    row -= top;
                    fp.Children.Add(GetMark(col, row));
                    row -= top;
                    fp.Children.Add(GetMark(col, row));
                }

                PageContent pageContent = new PageContent();
                if (G.IS_TOP_LEFT)
                {
                    RotateTransform rotation = new RotateTransform(180, (G.OFFSET_LEFT_MM + 90) * 3.779527, (G.OFFSET_TOP_MM + 32) * 3.779527);
                    fp.RenderTransform = rotation;
                }

                ((IAddChild)pageContent).AddChild(fp);
                document.Pages.Add(pageContent);

            }


            #region 화면에 표시
            DocumentViewer dv = new DocumentViewer();
            dv.Document = document;
            #endregion

            pd.PrintDocument(document.DocumentPaginator, "My OCR document");
        }


        /// <summary>
        /// Marks are solid black labels whose top-left corner is placed at the given position. In
        /// portrait they are 3.15 mm wide and 2 mm tall, and the other way round in landscape, so
        /// the long side runs along the line of digits in both layouts.
        /// </summary>
        private static System.Windows.Controls.Label GetMark(double left, double top)
        {
            System.Windows.Controls.Label lbl = new System.Windows.Controls.Label();

            lbl.Background = new SolidColorBrush(Colors.Black);
            lbl.Width = (G.IS_PORTRAIT ? 3.15 : 2) * 3.779527;
            lbl.Height = (G.IS_PORTRAIT ? 2 : 3.15) * 3.779527;

            FixedPage.SetLeft(lbl, left);
            FixedPage.SetTop(lbl, top);

            return lbl;
        }

        /// <summary>
        /// Text uses font size 10 at an absolute page position; in portrait the LayoutTransform
        /// turns it 90 degrees so it reads down the page.
        /// </summary>
        private static System.Windows.Controls.TextBlock GetText(double left, double top, string txt)
        {
            System.Windows.Controls.TextBlock textBlock = new System.Windows.Controls.TextBlock();
            textBlock.Text = txt;
            textBlock.FontSize = 10;

            if (G.IS_PORTRAIT)
            {
                textBlock.LayoutTransform = new RotateTransform(90);
            }

            FixedPage.SetLeft(textBlock, left);
            FixedPage.SetTop(textBlock, top);

            return textBlock;
        }
    }
}
