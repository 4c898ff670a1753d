/*
 * Lays out mark-sheet pages for carts of match selections as WPF fixed pages and sends them to a
 * printer. Print picks the target queue by the stored printer name or through a dialog. It then
 * builds one page per cart: four digit marks per match number, a result mark, a text line per
 * match, purchase-amount marks and a ticket label. With no carts it builds a single page with
 * every mark position filled. Landscape settings hand the whole job to PrintLandscape, which
 * repeats the layout with the x and y roles swapped, and GetMark and GetText create the positioned
 * elements.
 */
using Dorrovia.Entities;
using Dorrovia.Legacy;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Printing;

namespace Dorrovia.Core
{
    /// <summary>
    /// Keeps one page setting and printer name for its lifetime; each Print call builds and sends a
    /// new document from them.
    /// </summary>
    public class TicketPrint
    {
        private readonly PageSetting ps;
        private readonly string defaultPrintName;

        /// <summary>
        /// DeviceName and MarkingType are required, so callers must still set them in an object
        /// initializer. The empty name and the rates of 1 set here hold only for init properties
        /// that the initializer leaves out.
        /// </summary>
        public TicketPrint(PageSetting pageSetting, string defaultPrintName)
        {
            this.ps = pageSetting;
            this.defaultPrintName = defaultPrintName;
            DeviceName = "";
            MarkHRate = 1;
            MarkWRate = 1;
        }
        public required string DeviceName { get; init; }
        public required MarkingType MarkingType { get; init; }
        /// <summary>
        /// These rates scale the black fill of each mark against its nominal size. For example,
        /// MarkWRate 0.8 makes the fill 80% of Const.MarkWMm wide in portrait.
        /// </summary>
        public double MarkHRate { get; init; }
        public double MarkWRate { get; init; }
        #region [ 인쇄 설정 Properties ]

        /// <summary>
        /// Every position on the page starts from these margins multiplied by Const.MmSize, so
        /// changing the margins shifts every mark and text as a block.
        /// </summary>
        private double OffsetLeftMm => ps.LeftMargin;
        private double OffsetTopMm => ps.TopMargin;
        /// <summary>
        /// Any orientation other than 세로 counts as landscape and routes Print to PrintLandscape.
        /// Any direction other than 왼쪽 leaves pages unrotated.
        /// </summary>
        private bool IsPortrait => PageOrientation.세로 == ps.Orientation;
        private bool IsTopLeft => PageDirection.왼쪽 == ps.Direction;

        #endregion
        /// <summary>
        /// An empty collection makes Print build the calibration page with every mark position
        /// filled, rather than printing nothing.
        /// </summary>
        public void PrintTest()
        {
            Print([]);
        }
        public void Print(ICollection<CartInfo> carts)
        {
            // The orientation check runs before any printer lookup, so the queue is resolved only
            // once, by whichever method builds the pages.
            if (!IsPortrait)
            {
                PrintLandscape(carts); return;
            }

            FixedDocument fdoc = new();
            PrintDialog pd = new();

            using var printServer = new LocalPrintServer();
            using var printQueues = printServer.GetPrintQueues();
            // The queue is held by using, so it is disposed only when the method ends, after
            // PrintDocument has used it. If no queue matches the stored name, the dialog lets the
            // user choose, and cancelling returns before anything is built.
            using var printQueue = printQueues.FirstOrDefault(p => p.Name == defaultPrintName);
            if (printQueue == null)
            {
                if (pd.ShowDialog() != true)
                    return;
            }
            else
            {
                pd.PrintQueue = printQueue;
            }

            // The page size is read after the queue is assigned, so each page takes the printable
            // area of the chosen printer.
            fdoc.DocumentPaginator.PageSize =
                new Size(pd.PrintableAreaWidth, pd.PrintableAreaHeight);

            double pitchMark = 18.897635; // 약 18.90
            // pitchMark is the step between digit columns. pitchX, about 14.55, is the step
            // between the four stacked rows inside a match band.
            double pitchX = pitchMark * 0.77d;
            // 인쇄
            if (carts.Count > 0)
            {
                // The ticket counter appended to the label.
                int ticketNumber = 0;
                // hh gives a 12-hour clock, and the brackets and dash are copied literally. For
                // example, DeviceName "PC1" at 15:07 gives the labels "PC1 [03:07]-1", "PC1
                // [03:07]-2" and so on for successive carts.
                string printName = DeviceName + " " + DateTime.Now.ToString("[hh:mm]-");
                foreach (var cart in carts)
                {
                    ticketNumber++;
                    var ticketLabel = printName + ticketNumber;
                    string printTxt = "";
                    // Each cart gets its own page, sized to the printable area.
                    FixedPage fpage = new() { Width = fdoc.DocumentPaginator.PageSize.Width, Height = fdoc.DocumentPaginator.PageSize.Height };

                    double x, y;
                    int n;
                    // The cast drops any fractional part of PurchaseAmt before its digits are
                    // encoded.
                    int purchaseAmt = (int)cart.PurchaseAmt;

                    int j = 0; // 세로 줄 0~9
                    // j counts the matches on this cart and selects the band, so the first match
                    // uses band 0.
                    foreach (var m in cart.Matches)
                    {
                        int matchSeq = m.MatchSeq;
                        printTxt = "";
                        // Each of the four digits of the match number gets one mark in its own row
                        // of the band: thousands first, then hundreds, tens and ones, each row
                        // pitchX lower. The column is 12 - digit, so 0 sits farthest right at 12
                        // pitches and 9 sits at 3 pitches. For example, matchSeq 1234 marks
                        // columns 11, 10, 9 and 8. Only the lowest four digits count, so 12345 is
                        // encoded as 2345.
                        n = matchSeq / 1000 % 10;
                        // The band for match j starts j * Const.MatchHMm below the top margin,
                        // plus the fixed 4.9133851 offset.
                        y = OffsetTopMm * Const.MmSize;
                        y += j * Const.MatchHMm * Const.MmSize;
                        y += 4.9133851;
                        x = OffsetLeftMm * Const.MmSize;
                        x += (12 - n) * pitchMark;
                        fpage.Children.Add(GetMark(x, y));
                        printTxt += n.ToString();

                        n = (matchSeq / 100) % 10;
                        y += pitchX;
                        x = OffsetLeftMm * Const.MmSize;
                        x += (12 - n) * pitchMark;
                        fpage.Children.Add(GetMark(x, y));
                        printTxt += n.ToString();

                        n = (matchSeq / 10) % 10;
                        y += pitchX;
                        x = OffsetLeftMm * Const.MmSize;
                        x += (12 - n) * pitchMark;
                        fpage.Children.Add(GetMark(x, y));
                        printTxt += n.ToString();

                        n = matchSeq % 10;
                        y += pitchX;
                        x = OffsetLeftMm * Const.MmSize;
                        x += (12 - n) * pitchMark;
                        fpage.Children.Add(GetMark(x, y));
                        printTxt += n.ToString();

                        // The result mark is placed in the same band starting at row two. A
                        // BetType other than Win moves it down one row, and Lose moves it down one
                        // more row.
                        y = OffsetTopMm * Const.MmSize;
                        // y is rebuilt from the band top instead of continuing from the ones-digit
                        // row.
                        y += j * Const.MatchHMm * Const.MmSize;
                        y += 4.9133851;
                        y += pitchX;

                        if (m.BetType != BetType.Win)
                        {
                            y += pitchX;
                        }
                        if (m.BetType == BetType.Lose)
                        {
                            y += pitchX;
                        }

                        x = OffsetLeftMm * Const.MmSize;
                        // The result mark always uses the first column, left of every digit
                        // column.
                        x += pitchMark;
                        fpage.Children.Add(GetMark(x, y));
                        // The text gets 패 for Lose, 무 for Draw and 승 for any other BetType.
                        printTxt += m.BetType == BetType.Lose ? "패" : m.BetType == BetType.Draw ? "무" : "승";
                        // 팀명 추가
                        if (m.HomeName.Length > 4)
                        {
                            // Home names longer than four characters are cut to their first four
                            // characters; shorter names are appended whole.
                            printTxt += " " + m.HomeName.Substring(0, 4);
                        }
                        else
                        {
                            printTxt += " " + m.HomeName;
                        }
                        // Every match's text line sits at the same y, 664.62982295 below the top
                        // margin, and moves left by 4 × Const.MmSize per match. For example, match
                        // 3 starts 12 × Const.MmSize left of the twelfth pitch. GetText rotates
                        // these lines in portrait.
                        x = OffsetLeftMm * Const.MmSize + 12 * pitchMark;
                        x -= j * 4 * Const.MmSize;
                        y = OffsetTopMm * Const.MmSize;
                        y += 664.62982295;
                        fpage.Children.Add(GetText(x, y, printTxt));

                        j++;
                    }

                    // 구입수량
                    n = purchaseAmt / 100000 % 10;
                    // The purchase row lies 598.2991241 below the top margin. The
                    // hundred-thousands digit only switches one mark at the left margin on or off,
                    // so any non-zero digit gives the same single mark.
                    y = OffsetTopMm * Const.MmSize;
                    y += 598.2991241;
                    x = OffsetLeftMm * Const.MmSize;
                    if (n != 0)
                    {
                        fpage.Children.Add(GetMark(x, y));
                    }
                    // The ten-thousands, thousands and hundreds digits each use four columns worth
                    // 5, 3, 2 and 1, and 4 is drawn as 3 plus 1. Digits below the hundreds are not
                    // encoded. For example, 12300 marks the 1 column for the ten-thousands digit,
                    // the 2 column for the thousands digit and the 3 column for the hundreds
                    // digit, and a digit 9 marks 5, 3 and 1.
                    for (int i = 4; i > 1; i--)
                    {
                        n = purchaseAmt / (int)Math.Pow(10, i) % 10;
                        x += pitchMark;
                        if (n >= 5) { fpage.Children.Add(GetMark(x, y)); }
                        x += pitchMark;
                        if (n == 3 || n == 8 || n == 4 || n == 9)
                        {
                            fpage.Children.Add(GetMark(x, y));
                        }
                        x += pitchMark;
                        if (n == 2 || n == 7)
                        {
                            fpage.Children.Add(GetMark(x, y));
                        }
                        x += pitchMark;
                        if (n == 1 || n == 6 || n == 4 || n == 9)
                        {
                            fpage.Children.Add(GetMark(x, y));
                        }
                    }
                    // 발행처와 티켓번호
                    x = OffsetLeftMm * Const.MmSize + 12 * pitchMark;
                    // The ticket label shares the text row of the match lines, placed 44 ×
                    // Const.MmSize left of the twelfth pitch.
                    x -= 44 * Const.MmSize;
                    y = OffsetTopMm * Const.MmSize;
                    y += 664.62982295;
                    fpage.Children.Add(GetText(x, y, ticketLabel));

                    PageContent pc = new PageContent();
                    // With direction 왼쪽, the whole page turns 180 degrees about a point 32 by 90
                    // units of Const.MmSize inside the margins, so marks and text flip together.
                    if (IsTopLeft)
                    {
                        RotateTransform rotateTransform = new(180, (OffsetLeftMm + 32) * Const.MmSize, (OffsetTopMm + 90) * Const.MmSize);
                        fpage.RenderTransform = rotateTransform;
                    }
                    pc.Child = fpage;
                    fdoc.Pages.Add(pc);
                }

            }
            else
            {
                // With no carts, one calibration page is built. It holds every digit cell of ten
                // bands (10 columns × 4 rows), three result marks per band and all 13 purchase
                // marks, 443 marks in total.
                FixedPage fpage = new() { Width = fdoc.DocumentPaginator.PageSize.Width, Height = fdoc.DocumentPaginator.PageSize.Height };
                double x, y;
                // j selects the match band and i the digit column; each column gets the four marks
                // of the thousands-to-ones rows.
                for (int j = 0; j < 10; j++)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        y = OffsetTopMm * Const.MmSize;
                        y += j * Const.MatchHMm * Const.MmSize;
                        x = OffsetLeftMm * Const.MmSize;
                        y += 4.9133851;
                        x += (12 - i) * pitchMark;
                        fpage.Children.Add(GetMark(x, y));
                        y += pitchX;
                        fpage.Children.Add(GetMark(x, y));
                        y += pitchX;
                        fpage.Children.Add(GetMark(x, y));
                        y += pitchX;
                        fpage.Children.Add(GetMark(x, y));
                    }
                    // These are the three result marks of the band, one per BetType row, all in
                    // the first column.
                    y = OffsetTopMm * Const.MmSize;
                    y += j * Const.MatchHMm * Const.MmSize;
                    y += 4.9133851;
                    y += pitchX;
                    x = OffsetLeftMm * Const.MmSize;
                    x += pitchMark;
                    fpage.Children.Add(GetMark(x, y));
                    y += pitchX;
                    fpage.Children.Add(GetMark(x, y));
                    y += pitchX;
                    fpage.Children.Add(GetMark(x, y));
                }
                // The purchase row gets its leading mark plus all twelve digit columns.
                y = OffsetTopMm * Const.MmSize;
                y += 598.2991241;
                x = OffsetLeftMm * Const.MmSize;
                fpage.Children.Add(GetMark(x, y));
                for (int i = 4; i > 1; i--)
                {
                    x += pitchMark;
                    fpage.Children.Add(GetMark(x, y));
                    x += pitchMark;
                    fpage.Children.Add(GetMark(x, y));
                    x += pitchMark;
                    fpage.Children.Add(GetMark(x, y));
                    x += pitchMark;
                    fpage.Children.Add(GetMark(x, y));
                }
                PageContent pc = new PageContent();
                if (IsTopLeft)
                {
                    RotateTransform rotateTransform = new(180, (OffsetLeftMm + 32) * Const.MmSize, (OffsetTopMm + 90) * Const.MmSize);
                    fpage.RenderTransform = rotateTransform;
                }
                pc.Child = fpage;
                fdoc.Pages.Add(pc);
            }




            // The job name is the same on every print; only a cancelled dialog stops before this
            // call.
            pd.PrintDocument(fdoc.DocumentPaginator, "My OCR document");
        }

        /// <summary>
        /// Mirrors Print for landscape pages. Match bands advance along x by Const.MatchHMm, the
        /// digit value sets y, results sit eleven pitches down, and the purchase marks run up a
        /// column at x 598.2991241.
        /// </summary>
        private void PrintLandscape(ICollection<CartInfo> carts)
        {
            FixedDocument fdoc = new();
            PrintDialog pd = new();

            using var printServer = new LocalPrintServer();
            using var printQueues = printServer.GetPrintQueues();
            using var printQueue = printQueues.FirstOrDefault(p => p.Name == defaultPrintName);
            if (printQueue == null)
            {
                if (pd.ShowDialog() != true)
                    return;
            }
            else
            {
                pd.PrintQueue = printQueue;
            }

            fdoc.DocumentPaginator.PageSize =
                new Size(pd.PrintableAreaWidth, pd.PrintableAreaHeight);

            double pitchMark = 18.897635;
            double pitchX = pitchMark * 0.77d;
            // 인쇄
            if (carts.Count > 0)
            {
                int ticketNumber = 0;
                string printName = DeviceName + " " + DateTime.Now.ToString("[hh:mm]-");
                foreach (var cart in carts)
                {
                    ticketNumber++;
                    var ticketLabel = printName + ticketNumber;
                    string printTxt = "";
                    FixedPage fpage = new() { Width = fdoc.DocumentPaginator.PageSize.Width, Height = fdoc.DocumentPaginator.PageSize.Height };

                    double x, y;
                    int n;
                    int purchaseAmt = (int)cart.PurchaseAmt;

                    int j = 0; // 세로 줄 0~9
                    foreach (var m in cart.Matches)
                    {
                        int matchSeq = m.MatchSeq;
                        printTxt = "";
                        n = matchSeq / 1000 % 10;
                        x = OffsetLeftMm * Const.MmSize;
                        // Band j moves right by Const.MatchHMm per match, and the four digits step
                        // right by pitchX instead of down.
                        x += j * Const.MatchHMm * Const.MmSize;
                        x += 4.9133851;
                        y = OffsetTopMm * Const.MmSize;
                        // The digit itself picks y: 0 lands on the top margin and 9 lands nine
                        // pitches below it. For example, matchSeq 1234 marks at 1, 2, 3 and 4
                        // pitches in successive x rows.
                        y += n * pitchMark;


                        fpage.Children.Add(GetMark(x, y));
                        printTxt += n.ToString();

                        n = (matchSeq / 100) % 10;
                        x += pitchX;
                        y = OffsetTopMm * Const.MmSize;
                        y += n * pitchMark;
                        fpage.Children.Add(GetMark(x, y));
                        printTxt += n.ToString();

                        n = (matchSeq / 10) % 10;
                        x += pitchX;
                        y = OffsetTopMm * Const.MmSize;
                        y += n * pitchMark;
                        fpage.Children.Add(GetMark(x, y));
                        printTxt += n.ToString();

                        n = matchSeq % 10;
                        x += pitchX;
                        y = OffsetTopMm * Const.MmSize;
                        y += n * pitchMark;
                        fpage.Children.Add(GetMark(x, y));
                        printTxt += n.ToString();

                        x = OffsetLeftMm * Const.MmSize;
                        x += j * Const.MatchHMm * Const.MmSize;
                        x += 4.9133851;
                        x += pitchX;

                        // This is the same result rule as portrait, but the shift runs along x.
                        if (m.BetType != BetType.Win)
                        {
                            x += pitchX;
                        }
                        if (m.BetType == BetType.Lose)
                        {
                            x += pitchX;
                        }

                        y = OffsetTopMm * Const.MmSize;
                        // Result marks sit in a fixed row eleven pitches down, past the digit rows
                        // 0 to 9.
                        y += 11 * pitchMark;
                        fpage.Children.Add(GetMark(x, y));
                        printTxt += m.BetType == BetType.Lose ? "패" : m.BetType == BetType.Draw ? "무" : "승";
                        // 팀명 추가
                        if (m.HomeName.Length > 4)
                        {
                            printTxt += " " + m.HomeName.Substring(0, 4);
                        }
                        else
                        {
                            printTxt += " " + m.HomeName;
                        }

                        // Text lines stack downward 4 × Const.MmSize per match at a fixed x of
                        // 664.62982295, and GetText leaves them unrotated in landscape.
                        x = OffsetLeftMm * Const.MmSize;
                        x += 664.62982295;
                        y = OffsetTopMm * Const.MmSize;
                        y += j * 4 * Const.MmSize;
                        fpage.Children.Add(GetText(x, y, printTxt));

                        j++;
                    }

                    // 구입수량
                    n = purchaseAmt / 100000 % 10;
                    x = OffsetLeftMm * Const.MmSize;
                    x += 598.2991241;
                    y = OffsetTopMm * Const.MmSize;
                    // The purchase marks start twelve pitches down and step up one pitch per
                    // column. The hundred-thousands mark is therefore lowest, and the hundreds
                    // digit's 1 column lands on the top margin.
                    y += 12 * pitchMark;
                    if (n != 0)
                    {
                        fpage.Children.Add(GetMark(x, y));
                    }
                    // This uses the same 5/3/2/1 digit code as portrait, with the columns stepping
                    // upward along y.
                    for (int i = 4; i > 1; i--)
                    {
                        n = purchaseAmt / (int)Math.Pow(10, i) % 10;
                        y -= pitchMark;
                        if (n >= 5) { fpage.Children.Add(GetMark(x, y)); }
                        y -= pitchMark;
                        if (n == 3 || n == 8 || n == 4 || n == 9)
                        {
                            fpage.Children.Add(GetMark(x, y));
                        }
                        y -= pitchMark;
                        if (n == 2 || n == 7)
                        {
                            fpage.Children.Add(GetMark(x, y));
                        }
                        y -= pitchMark;
                        if (n == 1 || n == 6 || n == 4 || n == 9)
                        {
                            fpage.Children.Add(GetMark(x, y));
                        }
                    }
                    // 발행처와 티켓번호
                    x = OffsetLeftMm * Const.MmSize;
                    // The label goes in the text column, 44 × Const.MmSize below the top margin.
                    x += 664.62982295;
                    y = OffsetTopMm * Const.MmSize;
                    y += 44 * Const.MmSize;
                    fpage.Children.Add(GetText(x, y, ticketLabel));

                    PageContent pc = new PageContent();
                    if (IsTopLeft)
                    {
                        // The rotation centre is the portrait one with its offsets swapped (90 and
                        // 32).
                        RotateTransform rotateTransform = new(180, (OffsetLeftMm + 90) * Const.MmSize, (OffsetTopMm + 32) * Const.MmSize);
                        fpage.RenderTransform = rotateTransform;
                    }
                    pc.Child = fpage;
                    fdoc.Pages.Add(pc);
                }

            }
            else
            {
                FixedPage fpage = new() { Width = fdoc.DocumentPaginator.PageSize.Width, Height = fdoc.DocumentPaginator.PageSize.Height };
                double x, y;
                for (int j = 0; j < 10; j++)
                {
                    // The calibration page fills every digit cell of ten bands with the axes
                    // swapped, then adds the result and purchase marks, 443 marks as in portrait.
                    for (int i = 0; i < 10; i++)
                    {
                        x = OffsetLeftMm * Const.MmSize;
                        x += j * Const.MatchHMm * Const.MmSize;
                        x += 4.9133851;
                        y = OffsetTopMm * Const.MmSize;
                        y += i * pitchMark;
                        fpage.Children.Add(GetMark(x, y));
                        x += pitchX;
                        fpage.Children.Add(GetMark(x, y));
                        x += pitchX;
                        fpage.Children.Add(GetMark(x, y));
                        x += pitchX;
                        fpage.Children.Add(GetMark(x, y));
                    }
                    x = OffsetLeftMm * Const.MmSize;
                    x += j * Const.MatchHMm * Const.MmSize;
                    x += 4.9133851;
                    x += pitchX;
                    y = OffsetTopMm * Const.MmSize;
                    y += 11 * pitchMark;
                    fpage.Children.Add(GetMark(x, y));
                    x += pitchX;
                    fpage.Children.Add(GetMark(x, y));
                    x += pitchX;
                    fpage.Children.Add(GetMark(x, y));
                }
                x = OffsetLeftMm * Const.MmSize;
                x += 598.2991241;
                y = OffsetTopMm * Const.MmSize;
                y += 12 * pitchMark;
                fpage.Children.Add(GetMark(x, y));
                for (int i = 4; i > 1; i--)
                {
                    y -= pitchMark;
                    fpage.Children.Add(GetMark(x, y));
                    y -= pitchMark;
                    fpage.Children.Add(GetMark(x, y));
                    y -= pitchMark;
                    fpage.Children.Add(GetMark(x, y));
                    y -= pitchMark;
                    fpage.Children.Add(GetMark(x, y));
                }
                PageContent pc = new PageContent();
                if (IsTopLeft)
                {
                    RotateTransform rotateTransform = new(180, (OffsetLeftMm + 90) * Const.MmSize, (OffsetTopMm + 32) * Const.MmSize);
                    fpage.RenderTransform = rotateTransform;
                }
                pc.Child = fpage;
                fdoc.Pages.Add(pc);
            }




            pd.PrintDocument(fdoc.DocumentPaginator, "My OCR document");
        }

        /// <summary>
        /// Returns a box of the nominal mark size positioned at (left, top) on the FixedPage. The
        /// black inner border is the visible mark, and the outer box has no fill. In landscape the
        /// nominal width and height swap, and each rate stays with the side it scales, so MarkHRate
        /// shrinks the vertical side in portrait and the horizontal side in landscape.
        /// </summary>
        private Border GetMark(double left, double top)
        {
            Border border = new Border { Width = (IsPortrait ? Const.MarkWMm : Const.MarkHMm) * Const.MmSize, Height = (IsPortrait ? Const.MarkHMm : Const.MarkWMm) * Const.MmSize };
            // A corner radius of 10 units rounds a mark of about 12 x 7.6 units into a pill shape.
            // The Rectangle marking type keeps the corners square.
            Border innerBorder = new Border { CornerRadius = new CornerRadius(MarkingType == MarkingType.Rectangle ? 0 : 10), Background = new SolidColorBrush(Colors.Black), Width = (IsPortrait ? Const.MarkWMm * MarkWRate : Const.MarkHMm * MarkHRate) * Const.MmSize, Height = (IsPortrait ? Const.MarkHMm * MarkHRate : Const.MarkWMm * MarkWRate) * Const.MmSize };
            border.Child = innerBorder;

            FixedPage.SetLeft(border, left);
            FixedPage.SetTop(border, top);

            return border;
        }

        /// <summary>
        /// In portrait the text turns 90 degrees through LayoutTransform, which also swaps the
        /// space it takes up, so left and top place the rotated block. Landscape text stays
        /// horizontal; both use font size 10.
        /// </summary>
        private TextBlock GetText(double left, double top, string txt)
        {
            TextBlock tb = new TextBlock { Text = txt, FontSize = 10 };
            if (IsPortrait)
            {
                tb.LayoutTransform = new RotateTransform(90);
            }

            FixedPage.SetLeft(tb, left);
            FixedPage.SetTop(tb, top);

            return tb;
        }

    }
}
