/*
 * Hosts a trend chart as a WinForms control. A WaveForm drawn on the inherited pane does the live
 * rendering, and most public methods forward to it, while the WaveForm's notifications are relayed
 * through this control's own public delegate fields. Marks live in two places at once: a
 * MarkDataManager that keeps them as data, and the WaveForm that draws them, so each mark method
 * updates both. Setup must run before anything that reads the data provider or display setting,
 * which includes the cursor-based AppendMark and every print method. Except for PrintToChartImage,
 * printing never draws the live WaveForm: each path copies the chosen range of scan data into a
 * temporary MemDataProvider, builds a temporary WaveForm on a new pane from a cloned or briefly
 * edited setting, re-adds marks and renders that. PrintToChartImage instead feeds raw values to a
 * separate chart helper and saves an image file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MelviRix.Graph.Core;
using MelviRix.Graph.Trend;
using MelviRix.Data.Core;
using MelviRix.Platform;
using MelviRix.Data.Provider;
using System.Drawing.Imaging;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;

namespace MelviRix.Windows.Controls
{
    /// <summary>
    /// Print output depends on state captured by Setup, SetColor, SetFontSize and SetScrollbarSize.
    /// Printing before those calls uses unset colors and the default sizes of 12 and 16.
    /// </summary>
    public class TrendMonitor : GraphControl, IMonitor
    {
        // event
        public EventHandler YAxisChanged;
        /// <summary>
        /// Both this and YAxisChanged are relayed by handlers that Setup installs on the WaveForm,
        /// so they can only fire after Setup has run.
        /// </summary>
        public EventHandler DisplaySettingChanging;

        /// <summary>
        /// Set only by Setup. Methods that read OriginNo, NextNo or scan data from it throw a
        /// NullReferenceException if they are called first.
        /// </summary>
        private IDataProvider dataProvider;
        /// <summary>
        /// Text that the cursor-based AppendMark uses when its mark argument is null or empty;
        /// SetDefaultMark replaces it.
        /// </summary>
        private string defaultMark = "Mark";
        /// <summary>
        /// Live renderer bound to the inherited pane. The constructor assigns it and nothing in
        /// this class reassigns it.
        /// </summary>
        private WaveForm waveForm;
        /// <summary>
        /// Last size passed to SetFontSize. Every print path reuses it so printed text matches the
        /// screen, and PrintToImage2(double) multiplies it by its ratio.
        /// </summary>
        private int trendFontSize = 12; // for print
        /// <summary>
        /// Last size passed to SetScrollbarSize. Only PrintToImage2(double) uses it, scaled by
        /// ratio; the other print paths set the scrollbar size to 0.
        /// </summary>
        private int trendScrollbarSize = 16; // for print

        /// <summary>
        /// Reads and writes go straight to the WaveForm's history mode. With no WaveForm, the
        /// getter yields false and the setter does nothing.
        /// </summary>
        public bool IsHistoryWave
        {
            get
            {
                bool isHistory = false;
                if(waveForm != null)
                {
                    isHistory = waveForm.IsHistoryWave;
                }
                return isHistory;
            }
            set
            {
                if(waveForm != null)
                {
                    waveForm.SetHistoryMode(value);
                }
            }
        }
        /// <summary>
        /// Setting and group taken by Setup. The print paths clone or briefly edit groups[groupNo]
        /// of this object, and UpdateSetting does not replace it.
        /// </summary>
        private DisplaySetting dispSetting;
        private int groupNo;

        /// <summary>
        /// Data-side record of the marks, kept in step with those the WaveForm draws, so the print
        /// paths can redraw marks on their temporary waveforms.
        /// </summary>
        private MarkDataManager markDataMgr;

        // event
        public EventHandler PauseOnEvent;
        /// <summary>
        /// These public delegate fields are raised by the relays wired in the constructor and by
        /// OnCursorChanged and OnUpdateModeChanged. Each is null-checked before the call, so
        /// leaving one unassigned is allowed.
        /// </summary>
        public EventHandler PauseOffEvent;
        public CursorChangedHandler CursorChangedEvent;
        public RangeChangedHandler RangeChangedEvent;
        public RangeChangedHandler ViewRangeChangedEvent;
        public EventHandler DataOutOfView;
        public UpdateModeChangedHander UpdateModeChangedEvent;
        public EventHandler ZoneTypeChanged;
        public EventHandler MarkActivated;
        public EventHandler MarkValueChanged;

        // color for print
        private PColor backColor;
        /// <summary>
        /// Copies of the last SetColor arguments, needed because the temporary print waveforms must
        /// use the same palette. Print and Print2 still replace the back, splitter and scroll
        /// colors with white.
        /// </summary>
        private PColor foreColor;
        private PColor gridColor;
        private PColor cursorColor;
        private PColor splitterColor;
        private PColor scrollColor;
        private PColor markColor;

        /// <summary>
        /// Every WaveForm notification is wired before Create is called. Each relay checks its
        /// target delegate for null, so subscribers are optional, and the mark manager starts
        /// empty.
        /// </summary>
        public TrendMonitor()
        {
            waveForm = new WaveForm(pane);
            waveForm.updateModeChanged += this.OnUpdateModeChanged;
            waveForm.CursorChanged += new CursorChangedHandler(OnCursorChanged);
            waveForm.RangeChanged += delegate(long rangeA, long rangeB)
            {
                if (RangeChangedEvent != null)
                    RangeChangedEvent(rangeA, rangeB);
            };
            waveForm.ViewRangeChanged += delegate(long rangeA, long rangeB)
            {
                if (ViewRangeChangedEvent != null)
                    ViewRangeChangedEvent(rangeA, rangeB);
            };
            waveForm.dataOutOfView += delegate(Object sender, EventArgs args)
            {
                if (DataOutOfView != null)
                    DataOutOfView(sender, args);
            };
            waveForm.Create();
            markDataMgr = new MarkDataManager();

            // reduce screen flicker
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);

            waveForm.ZoneTypeChanged += delegate(Object s, EventArgs args)
            {
                if (ZoneTypeChanged != null)
                    ZoneTypeChanged(s, args);
            };
            waveForm.MarkActivated += delegate(Object s, EventArgs args)
            {
                if (MarkActivated != null)
                    MarkActivated(s, args);
            };
            waveForm.MarkValueChanged += delegate(Object s, EventArgs args)
            {
                // The sender is cast to MarkBase, so this throws InvalidCastException unless the
                // WaveForm raises the event with the changed mark as sender. The manager is
                // updated before subscribers run, so they already see the stored value changed.
                MarkBase mark = (MarkBase)s;
                markDataMgr.UpdateMark(mark, mark.DataNo, mark.Param);
                if (MarkValueChanged != null)
                    MarkValueChanged(s, args);
            };
            // Assigned with = rather than +=, so this replaces whatever ContextActivated handler
            // the WaveForm held.
            waveForm.ContextActivated = delegate (Object sender, EventArgs args)
            {
                ContextActivated?.Invoke(sender, args);
            };
        }

        /// <summary>
        /// Only the WaveForm is torn down; the mark manager and the stored provider and setting are
        /// left as they were.
        /// </summary>
        public void Destroy()
        {
            waveForm.Destroy();
        }

        public void ZoomIn()
        {
            waveForm.ZoomIn();
        }

        public void ZoomOut()
        {
            waveForm.ZoomOut();
        }

        public void SetZoom(int scale)
        {
            waveForm.SetZoom(scale);
        }

        // append mark
        public void AppendMark(int markNo, long group, string mark, bool flush = true)
        {
            // The mark defaults to the newest sample, one below NextNo, and moves to cursor A when
            // that cursor is placed (non-negative). Example: with NextNo 1000 and cursor A at -1
            // the mark lands on data number 999; with cursor A at 250 it lands on 250.
            long curDataNo = dataProvider.NextNo - 1;
            long cursorA, cursorB;
            waveForm.GetCursor(out cursorA, out cursorB);
            if (cursorA >= 0)
            {
                curDataNo = cursorA;
            }
            AppendMark(markNo, group, curDataNo, string.IsNullOrEmpty(mark) ? defaultMark : mark, flush);
        }

        public void AppendMark(int markNo, long group, long dataNo, string mark, bool flush = true)
        {
            // The manager creates the MarkData record first, and that same object is passed to the
            // WaveForm to draw.
            MarkData data = markDataMgr.AppendMark(markNo, group, dataNo, mark);

            waveForm.AppendMark(data, flush);
        }

        public void DeleteMark(int group, long start, long end)
        {
            // The manager filters by group as well as by range, while the WaveForm call receives
            // only the start and end.
            markDataMgr.DeleteMark(group, start, end);

            waveForm.DeleteMark(start, end);
        }

        // update mark
        public void UpdateMark(MarkBase mark, long dataNo, string param)
        {
            // Stored first, then redrawn, the same order the other mark methods use.
            markDataMgr.UpdateMark(mark, dataNo, param);

            waveForm.UpdateMark(mark, dataNo, param);
        }

        public void DeleteMark(MarkBase mark)
        {
            // The manager deletes by mark number, while the WaveForm deletes by the mark object
            // itself.
            markDataMgr.DeleteMark(mark.MarkNo);

            waveForm.DeleteMark(mark);
        }

        public void SetDefaultMark(string mark)
        {
            defaultMark = mark;
        }

        public void SetYAxisZone(ZoneType zoneType)
        {
            // Display is called straight away so the new zone shows without waiting for the next
            // data update; SetLineWidth does the same.
            waveForm.SetYAxisZone(zoneType);
            waveForm.Display();
        }
        public void SetLineWidth(int lineWidth)
        {
            waveForm.SetLineWidth(lineWidth);
            waveForm.Display();
        }

        public void ZoomInYAxis()
        {
            waveForm.ZoomInYAxis();
        }

        public void ZoomOutYAxis()
        {
            waveForm.ZoomOutYAxis();
        }

        public void SetLimitMode(bool limit)
        {
            waveForm.SetLimitMode(limit);
        }

        /// <summary>
        /// Returns the WaveForm's result unchanged. PrintToImage2(double) calls the same WaveForm
        /// method with false on its temporary waveform.
        /// </summary>
        public int AutoZoomXAxis(bool useCursor = true)
        {
            return waveForm.AutoZoomXAxis(useCursor);
        }

        public void HideCursor()
        {
            waveForm.HideCursor();
        }

        /// <summary>
        /// Alpha is dropped: only R, G and B are copied into each PColor.
        /// </summary>
        public void SetColor(Color back, Color fore, Color grid, Color cursor, Color splitter, Color scroll, Color mark)
        {
            waveForm.SetColor(new PColor(back.R, back.G, back.B), new PColor(fore.R, fore.G, fore.B), new PColor(grid.R, grid.G, grid.B),
                new PColor(cursor.R, cursor.G, cursor.B), new PColor(splitter.R, splitter.G, splitter.B), new PColor(scroll.R, scroll.G, scroll.B),
                new PColor(mark.R, mark.G, mark.B));

            // Kept apart from the WaveForm so the print paths can hand the same colors to their
            // temporary waveforms.
            backColor = new PColor(back.R, back.G, back.B);
            foreColor = new PColor(fore.R, fore.G, fore.B);
            gridColor = new PColor(grid.R, grid.G, grid.B);
            cursorColor = new PColor(cursor.R, cursor.G, cursor.B);
            splitterColor = new PColor(splitter.R, splitter.G, splitter.B);
            scrollColor = new PColor(scroll.R, scroll.G, scroll.B);
            markColor = new PColor(mark.R, mark.G, mark.B);
        }

        public void SetFontSize(int fontSize)
        {
            waveForm.SetDrawingFontSize(fontSize);
            // Remembered for printing, where every temporary waveform is given this size.
            trendFontSize = fontSize;
        }

        public void SetScrollbarSize(int size = 16)
        {
            waveForm.SetScrollbarSize(size);
            trendScrollbarSize = size;
        }

        public void GetCursor(out long cursorA, out long cursorB)
        {
            waveForm.GetCursor(out cursorA, out cursorB);
        }

        public void Reset()
        {
            waveForm.Reset();
        }

        public void SetMinScale(int scale)
        {
            waveForm.SetMinScale(scale);
        }

        public void SetMaxScale(int scale)
        {
            waveForm.SetMaxScale(scale);
        }

        public void ShowAlarm(bool show)
        {
            waveForm.ShowAlarm(show);
        }

        public void ShowCursorValue(bool visible)
        {
            waveForm.ShowCursorValue(visible);
        }

        /// <summary>
        /// Reports the WaveForm's data-per-line value, the same quantity the print paths write into
        /// dataPerLine.
        /// </summary>
        public int GetScale()
        {
            return waveForm.GetDataPerLine();
        }

        public void UpdateRangePos(long rangeA, long rangeB)
        {
            waveForm.UpdateRangePos(rangeA, rangeB);
        }
        public void SetViewStartDataNo(long dataNo)
        {
            waveForm.SetViewStartDataNo(dataNo);
        }

        public void GetViewRange(out long rangeA, out long rangeB)
        {
            waveForm.GetViewRange(out rangeA, out rangeB);
        }

        public void GetYAxisDisplayRange(int waveNo, out double yMin, out double yMax)
        {
            waveForm.GetYAxisDisplayRange(waveNo, out yMin, out yMax);
        }

        public Bitmap PrintToImage2(double ratio = 1.0)
        {
            // get cursor A,B
            long cursorA = -1, cursorB = -1;
            // The printed range is the span between the cursors, ordered low to high, when both
            // are placed and differ; otherwise it is all data from OriginNo to NextNo - 1.
            // Example: cursors 500 and 200 print 200..500, while cursors -1 and 200, or 300 and
            // 300, print everything.
            waveForm.GetCursor(out cursorA, out cursorB);
            long startNo = dataProvider.OriginNo;
            long endNo = dataProvider.NextNo - 1;
            if ((cursorA >= 0) && (cursorB >= 0) && (cursorA != cursorB))
            {
                startNo = cursorA < cursorB ? cursorA : cursorB;
                endNo = cursorA < cursorB ? cursorB : cursorA;
            }
            // make temp provider
            DateTime startTime;
            dataProvider.GetTime(startNo, out startTime);
            // The temporary provider is numbered from startNo and uses startNo's timestamp, so the
            // copied samples keep their original data numbers.
            IDataProvider provider = new MemDataProvider(dataProvider.Tags, startNo, startTime, dataProvider.Interval, 30000000, true, false);
            // Every sample in the range is copied before the temporary waveform's Setup, so the
            // whole range is already present when that waveform is set up.
            for(long dataNo = startNo; dataNo <= endNo; dataNo++)
            {
                byte[] scanData = dataProvider.GetScanData(dataNo);
                provider.AppendData(dataNo, scanData);
            }
            
            // get pre-data
            long preCursorA = dispSetting.groups[groupNo].cursorA;
            // The shared setting's cursors are cleared because the temporary waveform is given
            // dispSetting itself rather than a clone. The saved cursors and dataPerLine are
            // written back after rendering.
            long preCursorB = dispSetting.groups[groupNo].cursorB;
            int preDataPerLine = dispSetting.groups[groupNo].dataPerLine;
            dispSetting.groups[groupNo].cursorA = -1;
            dispSetting.groups[groupNo].cursorB = -1;

            // create pane
            GraphPane pane = PreparePrint((int)(this.Width * ratio), (int)(this.Height * ratio));

            // make temporary waveform
            WaveForm tempWaveForm = new WaveForm(pane);
            // Font and scrollbar sizes are multiplied by ratio and truncated. Example: font 12 at
            // ratio 1.5 becomes 18.
            tempWaveForm.Create();
            tempWaveForm.SetColor(backColor, foreColor, gridColor, cursorColor, splitterColor, scrollColor, markColor);
            tempWaveForm.SetDrawingFontSize((int)(trendFontSize * ratio));
            tempWaveForm.SetScrollbarSize((int)(trendScrollbarSize * ratio));
            tempWaveForm.SetMaxScale(1000000);
            tempWaveForm.SetHistoryMode(true);
            tempWaveForm.Setup(provider);
            tempWaveForm.UpdateSetting(dispSetting, groupNo, true);

            // draw marks
            foreach(MarkData mark in markDataMgr.GetMark(startNo, endNo))
            {
                // Only marks between startNo and endNo are drawn here, whereas Print and
                // PrintRange add every mark and Print2 adds every mark when printMark is true.
                tempWaveForm.AppendMark(mark, false);
            }

            // draw temp
            tempWaveForm.UpdateData(false);
            // Data is loaded, laid out and then zoomed with AutoZoomXAxis(false) before the base
            // class renders the pane to a bitmap.
            tempWaveForm.Arrange();
            tempWaveForm.AutoZoomXAxis(false);
            Bitmap bm = base.PrintToImage(pane);
            
            // retore cursor
            dispSetting.groups[groupNo].cursorA = preCursorA;
            // Restores the values saved before rendering; the temporary waveform and provider are
            // simply dropped.
            dispSetting.groups[groupNo].cursorB = preCursorB;
            dispSetting.groups[groupNo].dataPerLine = preDataPerLine;

            return bm;
        }

        /// <summary>
        /// A non-positive width or height, including the defaults of 0, makes the bitmap 1200 by
        /// 720.
        /// </summary>
        public Bitmap PrintToImage(int bmWidth = 0, int bmHeight = 0)
        {
            if (bmWidth <= 0 || bmHeight <= 0)
            {
                bmWidth = 1200;
                bmHeight = 720;
            }

            Bitmap bm = new Bitmap(bmWidth, bmHeight, PixelFormat.Format32bppArgb);
            using (Graphics gr = Graphics.FromImage(bm))
            {
                // 確保圖像的出力單位為「像素」屬性（注意 PowerPoint 是一像素為一點, MS Word 、Outlook 是一像素為一英吋的1/96）
                gr.PageUnit = GraphicsUnit.Pixel;

                // The range comes from the stored setting's cursors. Unset (negative) or equal
                // cursors select all data; otherwise the pair is ordered and clamped to
                // OriginNo..NextNo - 1. Example: cursors 900 and 50 with OriginNo 100 and NextNo
                // 800 give 100..799.
                long startNo = dispSetting.groups[groupNo].cursorA;
                long endNo = dispSetting.groups[groupNo].cursorB;
                if (startNo < 0 || endNo < 0 || startNo == endNo)
                {
                    startNo = dataProvider.OriginNo;
                    endNo = dataProvider.NextNo - 1;
                }
                else
                {
                    if (startNo > endNo)
                    {
                        long tempNo = startNo;
                        startNo = endNo;
                        endNo = tempNo;
                    }
                    if (startNo < dataProvider.OriginNo)
                    {
                        startNo = dataProvider.OriginNo;
                    }
                    if (endNo > dataProvider.NextNo - 1)
                    {
                        endNo = dataProvider.NextNo - 1;
                    }
                }

                long pageEndDataNo;
                // gridTime 0.0 lets Print choose dataPerLine from the range itself; the bitmap is
                // drawn at scale 1 from the origin.
                Print(gr, 1.0f, 1.0f, 0, 0, bmWidth, bmHeight, startNo, endNo, 0.0, out pageEndDataNo);
            }
            return bm;
        }

        public Bitmap PrintToImage2(DisplaySetting disSet, int activeWaveNo, int bmWidth, int bmHeight, long startNo, long endNo, bool printMark = true)
        {
            if (bmWidth <= 0 || bmHeight <= 0)
            {
                bmWidth = 1200;
                bmHeight = 720;
            }

            Bitmap bm = new Bitmap(bmWidth, bmHeight, PixelFormat.Format32bppArgb);
            using (Graphics gr = Graphics.FromImage(bm))
            {
                // 確保圖像的出力單位為「像素」屬性（注意 PowerPoint 是一像素為一點, MS Word 、Outlook 是一像素為一英吋的1/96）
                gr.PageUnit = GraphicsUnit.Pixel;

                // The cursors to draw come from disSet using this monitor's groupNo. If either is
                // negative they become the whole data range; otherwise they are ordered and
                // clamped. Unlike the print range below, equal cursors are kept as they are.
                long cursorA = disSet.groups[groupNo].cursorA;
                long cursorB = disSet.groups[groupNo].cursorB;
                if (cursorA < 0 || cursorB < 0)
                {
                    cursorA = dataProvider.OriginNo;
                    cursorB = dataProvider.NextNo - 1;
                }
                else
                {
                    if (cursorA > cursorB)
                    {
                        long tempNo = cursorA;
                        cursorA = cursorB;
                        cursorB = tempNo;
                    }
                    if (cursorA < dataProvider.OriginNo)
                    {
                        cursorA = dataProvider.OriginNo;
                    }
                    if (cursorB > dataProvider.NextNo - 1)
                    {
                        cursorB = dataProvider.NextNo - 1;
                    }
                }

                // The printed range is normalized the same way, except that equal start and end
                // also fall back to all data.
                if (startNo < 0 || endNo < 0 || startNo == endNo)
                {
                    startNo = dataProvider.OriginNo;
                    endNo = dataProvider.NextNo - 1;
                }
                else
                {
                    if (startNo > endNo)
                    {
                        long tempNo = startNo;
                        startNo = endNo;
                        endNo = tempNo;
                    }
                    if (startNo < dataProvider.OriginNo)
                    {
                        startNo = dataProvider.OriginNo;
                    }
                    if (endNo > dataProvider.NextNo - 1)
                    {
                        endNo = dataProvider.NextNo - 1;
                    }
                }

                long pageEndDataNo;
                // The normalized cursors are passed through so Print2 draws them on the printout.
                Print2(disSet, activeWaveNo, gr, 1.0f, 1.0f, 0, 0, bmWidth, bmHeight, startNo, endNo, 0.0, out pageEndDataNo, true, cursorA, cursorB, printMark);
            }
            return bm;
        }

        public void PrintToChartImage(DisplaySetting disSet, int bmWidth, int bmHeight, long startNo, long endNo, string[] tripNames, double[] tripValues, string imgPath)
        {
            Chart chart = LVRTTrendGraph.CreateGraphChart(bmWidth, bmHeight);

            string xTitle = "t(s)";
            string yTitle = "";
            string yrTitle = "";
            List<double> xValues = new List<double>();
            List<List<double>> yValues = new List<List<double>>();
            List<string> wfList = new List<string>();
            List<Color> colorList = new List<Color>();
            List<bool> isYList = new List<bool>();

            // X values are seconds since OriginTime: DateTime ticks are 100 ns, so dividing by
            // 10,000,000 converts them. Example: a sample 2.5 s after the origin is 25,000,000
            // ticks later and gives 2.5. A sample whose time cannot be read takes the origin time
            // and gets x = 0.
            for(var dataNo = startNo; dataNo <= endNo; dataNo++)
            {
                // X軸座標 (時間)
                DateTime dt;
                if (!dataProvider.GetTime(dataNo, out dt))
                    dt = dataProvider.OriginTime;
                xValues.Add((dt.Ticks - dataProvider.OriginTime.Ticks) / 10000000.0);
            }

            double value = 0;
            ushort status = 0;

            // Y軸座標 (monitor 內只能使用 use flag = true 的資料)
            double yMinL = float.MaxValue, yMaxL = float.MinValue;
            // Each min and max starts at an extreme float value so the first series replaces it. A
            // side with no series hands these starting values to AddSeries unchanged.
            double yMinR = float.MaxValue, yMaxR = float.MinValue;
            // colorNo counts every series added, waves and trip lines alike, so legend colors come
            // from LVRTTrendGraph.GetColor in series order starting at 0.
            int yAxisLNo = -1, colorNo = -1;
            for (int w = 0; w < disSet.groups[0].waves.Length; w++)
            {
                if (disSet.groups[0].waves[w].use)
                {
                    // The left title is the first wave's yAxis title. Any wave with a different
                    // title overwrites the right title, so with three distinct titles the last one
                    // wins.
                    long chNo = disSet.groups[0].waves[w].logicalChNo;
                    // The tag is matched by channel number. If none matches, tagInfo is null and
                    // reading tagComment on the next line throws.
                    var tagInfo = dataProvider.Tags.Where(c => c.channelInfo.no == chNo).FirstOrDefault();
                    // wfList, colorList, isYList and yValues each gain one entry per series, so
                    // their positions stay aligned.
                    wfList.Add(tagInfo.tagComment);

                    // Y軸標題
                    if (string.IsNullOrEmpty(yTitle) || yTitle == disSet.groups[0].waves[w].yAxis.title)
                        yTitle = disSet.groups[0].waves[w].yAxis.title;
                    else
                        yrTitle = disSet.groups[0].waves[w].yAxis.title;

                    // lengend 顏色資訊
                    colorNo++;
                    colorList.Add(LVRTTrendGraph.GetColor(colorNo));

                    var yValue = new List<double>();
                    for(long dataNo = startNo; dataNo <= endNo; dataNo++)
                    {
                        // Y軸座標
                        dataProvider.GetData(tagInfo.index, dataNo, out value, out status);
                        // One value is added per data number, so each wave's list has the same
                        // length as xValues.
                        yValue.Add(value);
                    }

                    // The first used wave fixes the left axis number; later waves with that same
                    // yAxis.no go left and all others go right. Example: axis numbers 2, 2, 5 give
                    // left, left, right. If startNo exceeds endNo the list is empty and Min throws
                    // InvalidOperationException.
                    if((yAxisLNo < 0) || (yAxisLNo == disSet.groups[0].waves[w].yAxis.no))
                    {
                        isYList.Add(true);
                        yMinL = Math.Min(yMinL, yValue.Min());
                        yMaxL = Math.Max(yMaxL, yValue.Max());
                        yAxisLNo = disSet.groups[0].waves[w].yAxis.no;
                    }
                    else
                    {
                        isYList.Add(false);
                        yMinR = Math.Min(yMinR, yValue.Min());
                        yMaxR = Math.Max(yMaxR, yValue.Max());
                    }

                    yValues.Add(yValue);
                }                
            }

            // 加入跳脫標記
            if (!string.IsNullOrEmpty(tripNames[0]))
            {
                // Each non-empty trip name adds a flat series at its trip value across the whole
                // range, always on the left axis, and widens the left min and max to include it.
                // tripNames must have at least two entries, and tripValues needs an entry at the
                // index of each non-empty name.
                wfList.Add(tripNames[0]);
                var yValue = new List<double>();
                for (long dataNo = startNo; dataNo <= endNo; dataNo++)
                {
                    yValue.Add(tripValues[0]);
                }
                yValues.Add(yValue);

                yMinL = Math.Min(yMinL, tripValues[0]);
                yMaxL = Math.Max(yMaxL, tripValues[0]);

                // lengend 顏色資訊
                colorNo++;
                colorList.Add(LVRTTrendGraph.GetColor(colorNo));
                isYList.Add(true);
            }
            // Second trip line, built the same way from index 1.
            if (!string.IsNullOrEmpty(tripNames[1]))
            {
                wfList.Add(tripNames[1]);
                var yValue = new List<double>();
                for (long dataNo = startNo; dataNo <= endNo; dataNo++)
                {
                    yValue.Add(tripValues[1]);
                }
                yValues.Add(yValue);

                yMinL = Math.Min(yMinL, tripValues[1]);
                yMaxL = Math.Max(yMaxL, tripValues[1]);

                // lengend 顏色資訊
                colorNo++;
                colorList.Add(LVRTTrendGraph.GetColor(colorNo));
                isYList.Add(true);
            }

            // Builds the series and writes the bitmap to imgPath; nothing is returned to the
            // caller.
            LVRTTrendGraph.AddSeries(chart, xTitle, yTitle, yrTitle, xValues, yValues, wfList, isYList, colorList, yMinL, yMaxL, yMinR, yMaxR);
            LVRTTrendGraph.SaveChartBitmap(chart, imgPath);
        }

        /// <summary>
        /// Same size default and cursor normalization as PrintToImage, but rendering goes through
        /// PrintRange, which keeps the live background colors and leaves no axis margins.
        /// </summary>
        public Bitmap PrintToRangeImage(int bmWidth = 0, int bmHeight = 0)
        {
            if (bmWidth <= 0 || bmHeight <= 0)
            {
                bmWidth = 1200;
                bmHeight = 720;
            }

            Bitmap bm = new Bitmap(bmWidth, bmHeight, PixelFormat.Format32bppArgb);
            using (Graphics gr = Graphics.FromImage(bm))
            {
                // 確保圖像的出力單位為「像素」屬性（注意 PowerPoint 是一像素為一點, MS Word 、Outlook 是一像素為一英吋的1/96）
                gr.PageUnit = GraphicsUnit.Pixel;

                long startNo = dispSetting.groups[groupNo].cursorA;
                long endNo = dispSetting.groups[groupNo].cursorB;
                if (startNo < 0 || endNo < 0 || startNo == endNo)
                {
                    startNo = dataProvider.OriginNo;
                    endNo = dataProvider.NextNo - 1;
                }
                else
                {
                    if (startNo > endNo)
                    {
                        long tempNo = startNo;
                        startNo = endNo;
                        endNo = tempNo;
                    }
                    if (startNo < dataProvider.OriginNo)
                    {
                        startNo = dataProvider.OriginNo;
                    }
                    if (endNo > dataProvider.NextNo - 1)
                    {
                        endNo = dataProvider.NextNo - 1;
                    }
                }

                long pageEndDataNo;
                PrintRange(gr, 1.0f, 1.0f, 0, 0, bmWidth, bmHeight, startNo, endNo, 0.0, out pageEndDataNo);
            }
            return bm;
        }

        /// <summary>
        /// Renders one page of startNo..endNo into gr at (x, y), scaled by xScale and yScale, and
        /// reports in pageEndDataNo the last data number that fits. With printOut false, only that
        /// number is computed; nothing is copied or drawn.
        /// </summary>
        public void PrintRange(Graphics gr, float xScale, float yScale, int x, int y, int width, int height, long startNo, long endNo, double gridTime, out long pageEndDataNo, bool printOut = true)
        {
            // make temporary display setting
            DisplaySetting tempSetting = DisplaySetting.Clone(dispSetting, true);
            // A clone of the live setting gets its cursors cleared and its view started at 0, so
            // the live setting is never touched.
            tempSetting.groups[groupNo].cursorA = -1;
            tempSetting.groups[groupNo].cursorB = -1;
            tempSetting.groups[groupNo].viewStartDataNo = 0;
            if (gridTime > 0)
            {
                // A positive gridTime fixes dataPerLine from the grid interval. Otherwise 1 is a
                // placeholder until the waveform is arranged and CalcSuitableDataPerLine can query
                // its capacity.
                tempSetting.groups[groupNo].dataPerLine = CalcPrintDataPerLine(xScale, gridTime, dataProvider.Interval);
            }
            else
            {
                tempSetting.groups[groupNo].dataPerLine = 1;
            }

            // make temporary provider
            DateTime startTime;
            dataProvider.GetTime(startNo, out startTime);
            bool hasDataStatus = dataProvider.GetChannel(0).DataStatusExist;
            // Empty provider numbered from startNo with the source's interval, capacity and status
            // flag; samples are copied into it only when printOut is true.
            IDataProvider tempProvider = new MemDataProvider(dataProvider.Tags, startNo, startTime, dataProvider.Interval, dataProvider.DataNum, hasDataStatus, false);

            // create graph
            int graphX = (int)(x*xScale); int graphY = (int)(y*yScale);
            int graphWidth = (int)(width * xScale); int graphHeight = (int)(height * yScale);
            GraphPane tempPane = new GraphPane(graphX, graphY, graphWidth, graphHeight, 0, FillMode.Left2Right, PColor.Black, PColor.LightGray, null, true);

            // make temporary waveform
            WaveForm tempWaveForm = new WaveForm(tempPane);
            // Unlike Print and Print2, the pane covers the full scaled area with no margin for
            // axes, SetScale gets false as its first argument, and the setting is applied with
            // flush false.
            tempWaveForm.Width = graphWidth;
            tempWaveForm.Height = graphHeight;
            tempWaveForm.Create();
            tempWaveForm.SetColor(backColor, foreColor, gridColor, cursorColor, splitterColor, scrollColor, markColor);
            tempWaveForm.SetDrawingFontSize(trendFontSize);
            tempWaveForm.SetScrollbarSize(0);
            tempWaveForm.SetMaxScale(1000000);
            tempWaveForm.SetHistoryMode(true);
            tempWaveForm.Setup(tempProvider);
            tempWaveForm.SetScale(false, xScale, yScale);
            tempWaveForm.UpdateSetting(tempSetting, groupNo, false);
            tempWaveForm.SetActiveWaveNo(waveForm.GetActiveWaveNo());
            tempWaveForm.Arrange();

            if (gridTime <= 0)
            {
                // Second pass: with the layout in place, pick the first grid interval whose page
                // holds the whole range, then re-apply the setting and layout.
                tempSetting.groups[groupNo].dataPerLine = CalcSuitableDataPerLine(tempWaveForm, dataProvider, startNo, endNo, xScale);
                tempWaveForm.UpdateSetting(tempSetting, groupNo, false);
                tempWaveForm.SetActiveWaveNo(waveForm.GetActiveWaveNo());
                tempWaveForm.Arrange();
            }

            long rangeBegin, rangeEnd;
            // rangeEnd is the page capacity counted as an offset from startNo. Example: startNo
            // 1000, rangeEnd 599 and endNo 5000 end the page at 1599; with endNo 1200 it ends at
            // 1200.
            tempWaveForm.GetViewRangeCapacity(tempSetting.groups[groupNo].dataPerLine, out rangeBegin, out rangeEnd);

            if (startNo + rangeEnd > endNo)
            {
                pageEndDataNo = endNo;
            }
            else
            {
                pageEndDataNo = startNo + rangeEnd;
            }

            if (printOut)
            {
                // draw temporary
                if (gridTime <= 0)
                {
                    // Scales the grid so the page's capacity maps onto the requested range.
                    // Example: rangeBegin 0, rangeEnd 999 for startNo 0, endNo 1999 gives 1000 / 2000, so the grid
                    // zoom is halved.
                    long curN = rangeEnd - rangeBegin + 1;
                    long printN = endNo - startNo + 1;
                    double zoom = (double)curN / printN;
                    tempWaveForm.SetTrendGridZoom(tempWaveForm.GetTrendGridZoom() * zoom);
                }

                // Only samples up to pageEndDataNo are copied, so the temporary provider holds
                // just this page.
                for (long dataNo = startNo; dataNo <= pageEndDataNo; dataNo++)
                {
                    byte[] scanData = dataProvider.GetScanData(dataNo);
                    tempProvider.AppendData(dataNo, scanData);
                }

                // draw marks
                foreach (MarkData mark in markDataMgr.GetMark(0, long.MaxValue))
                {
                    // Every stored mark is added, whatever its data number.
                    tempWaveForm.AppendMark(mark, false);
                }
                
                Print(tempPane, gr);
            }
        }

        
        /// <summary>
        /// Converts a grid interval into dataPerLine, taking one grid as 100 pixels times xScale
        /// and dividing the rounded-up sample count per grid by that length. Above one sample per
        /// pixel, the result is that ratio rounded up; otherwise it is Math.Ceiling of the negated
        /// reciprocal. Examples at xScale 1 (divisor is dataProvider.Interval): gridTime 10 with
        /// Interval 0.01 gives 1000 / 100 = 10; gridTime 1 with Interval 0.1 gives 0.1, hence -10;
        /// a ratio of 0.3 gives -3; exactly 1.0 gives -1.
        /// </summary>
        private int CalcPrintDataPerLine(double xScale, double gridTime, double interval)
        {
            int lineLen = (int)(100 * xScale);

            double dataPerPixel = (int)(Math.Ceiling(gridTime / dataProvider.Interval)) / (lineLen * 1.0);
            int dataPerLine = 1;
            if (dataPerPixel > 1.0)
            {
                dataPerLine = (int)Math.Ceiling(dataPerPixel);
            }
            else
            {
                dataPerLine = (int)Math.Ceiling(1.0 / -dataPerPixel);
            }

            return dataPerLine;
        }

        /// <summary>
        /// Tries grid intervals in seconds from smallest to largest and returns the dataPerLine of
        /// the first one whose page capacity, as reported by the given waveform, covers all endNo -
        /// startNo + 1 samples. If none does, the value for the last and largest interval is
        /// returned.
        /// </summary>
        private int CalcSuitableDataPerLine(WaveForm waveForm, IDataProvider provider, long startNo, long endNo, double xScale)
        {
            // 1個 grid 區間:"秒" (秒, 1分, 2分, 5分, 10分, 20分, 30分, 60分, 2時, 5時, 12時, 1天, 2天, 3天, 5天, 10天, 20天, 30天)
            double[] secList = { 0.1, 0.2, 0.5, 1, 2, 5, 10, 20, 30, 60, 120, 300, 600, 1200, 1800, 3600, 7200, 10800, 14400, 21600, 28800, 43200, 86400, 172800, 259200, 432000, 864000, 1728000, 2592000 };
            // The range length is cast to int, so it is expected to fit in an int.
            int N = (int)(endNo - startNo + 1);

            int dataPerLine = 1;
            foreach (double lineSec in secList)
            {
                dataPerLine = CalcPrintDataPerLine(xScale, lineSec, provider.Interval);
                long viewBegin, viewEnd;
                waveForm.GetViewRangeCapacity(dataPerLine, out viewBegin, out viewEnd);
                if (viewEnd - viewBegin + 1 >= N)
                    break;
            }

            return dataPerLine;
        }

        
        /// <summary>
        /// Same page logic as PrintRange, but the pane is shrunk by 20 pixels in width and 32 in
        /// height before scaling, background, splitter and scroll are drawn white, and the setting
        /// is applied with flush true. Example: width 800 and height 600 at scale 1 give a 780 by
        /// 568 pane.
        /// </summary>
        public void Print(Graphics gr, float xScale, float yScale, int x, int y, int width, int height, long startNo, long endNo, double gridTime, out long pageEndDataNo, bool printOut = true)
        {
            // make temporary display setting
            DisplaySetting tempSetting = DisplaySetting.Clone(dispSetting, true);
            // Cursors are cleared in the clone so the printout shows none; Print2 sets them from
            // its arguments instead.
            tempSetting.groups[groupNo].cursorA = -1;
            tempSetting.groups[groupNo].cursorB = -1;
            tempSetting.groups[groupNo].viewStartDataNo = 0;
            if (gridTime > 0)
            {
                tempSetting.groups[groupNo].dataPerLine = CalcPrintDataPerLine(xScale, gridTime, dataProvider.Interval);
            }
            else
            {
                tempSetting.groups[groupNo].dataPerLine = 1;
            }

            // make temporary provider
            DateTime startTime;
            dataProvider.GetTime(startNo, out startTime);
            bool hasDataStatus = dataProvider.GetChannel(0).DataStatusExist;
            IDataProvider tempProvider = new MemDataProvider(dataProvider.Tags, startNo, startTime, dataProvider.Interval, dataProvider.DataNum, hasDataStatus, false);

            // create graph （須扣除左右上下軸長以容納軸線）
            int graphX = (int)(x * xScale);
            int graphY = (int)(y * yScale);
            int graphWidth = (int)((width - 20) * xScale);
            int graphHeight = (int)((height - 32) * yScale);
            GraphPane tempPane = new GraphPane(graphX, graphY, graphWidth, graphHeight, 0, FillMode.Left2Right, PColor.Black, PColor.LightGray, null, true);

            // make temporary waveform
            WaveForm tempWaveForm = new WaveForm(tempPane);
            tempWaveForm.Width = graphWidth;
            tempWaveForm.Height = graphHeight;
            tempWaveForm.Create();
            PColor white = new PColor(255, 255, 255);
            tempWaveForm.SetColor(white, foreColor, gridColor, cursorColor, white, white, markColor);
            tempWaveForm.SetDrawingFontSize(trendFontSize);
            tempWaveForm.SetScrollbarSize(0);
            tempWaveForm.SetMaxScale(1000000);
            tempWaveForm.SetHistoryMode(true);
            tempWaveForm.Setup(tempProvider);
            // SetScale takes true as its first argument here and in Print2, but false in
            // PrintRange and SetWaveFormScale.
            tempWaveForm.SetScale(true, xScale, yScale);
            tempWaveForm.UpdateSetting(tempSetting, groupNo, true);
            tempWaveForm.SetActiveWaveNo(waveForm.GetActiveWaveNo());
            tempWaveForm.Arrange();

            if (gridTime <= 0)
            {
                // The waveform is re-arranged after dataPerLine is chosen, so the capacity query
                // below uses the new value.
                tempSetting.groups[groupNo].dataPerLine = CalcSuitableDataPerLine(tempWaveForm, dataProvider, startNo, endNo, xScale);
                tempWaveForm.UpdateSetting(tempSetting, groupNo, true);
                tempWaveForm.SetActiveWaveNo(waveForm.GetActiveWaveNo());
                tempWaveForm.Arrange();
            }

            long rangeBegin, rangeEnd;
            tempWaveForm.GetViewRangeCapacity(tempSetting.groups[groupNo].dataPerLine, out rangeBegin, out rangeEnd);

            // pageEndDataNo is the smaller of endNo and startNo + rangeEnd.
            if (startNo + rangeEnd > endNo)
            {
                pageEndDataNo = endNo;
            }
            else
            {
                pageEndDataNo = startNo + rangeEnd;
            }
            
            if (printOut)
            {
                // draw temporary
                if (gridTime <= 0)
                {
                    // Scales the grid zoom by capacity over the requested count, as PrintRange
                    // does.
                    long curN = rangeEnd - rangeBegin + 1;
                    long printN = endNo - startNo + 1;
                    double zoom = (double)curN / printN;
                    tempWaveForm.SetTrendGridZoom(tempWaveForm.GetTrendGridZoom() * zoom);
                }

                for (long dataNo = startNo; dataNo <= pageEndDataNo; dataNo++)
                {
                    byte[] scanData = dataProvider.GetScanData(dataNo);
                    tempProvider.AppendData(dataNo, scanData);
                }

                // draw marks
                foreach (MarkData mark in markDataMgr.GetMark(0, long.MaxValue))
                {
                    tempWaveForm.AppendMark(mark, false);
                }

                // The inherited Print draws the temporary pane into gr; the temporary setting,
                // provider and waveform are discarded afterward.
                Print(tempPane, gr);
            }
        }

        /// <summary>
        /// Variant of Print driven by a caller-supplied setting and active wave instead of the live
        /// ones. It draws the given cursors, hides cursor values and can leave out marks.
        /// </summary>
        public void Print2(DisplaySetting disSet, int activeWaveNo, Graphics gr, float xScale, float yScale, int x, int y, int width, int height, long startNo, long endNo, double gridTime, out long pageEndDataNo, bool printOut = true, long cursorA = -1, long cursorB = -1, bool printMark = true)
        {
            // make temporary display setting
            DisplaySetting tempSetting = DisplaySetting.Clone(disSet, true);
            // Cursors come from the arguments; the defaults of -1 leave them unplaced.
            tempSetting.groups[groupNo].cursorA = cursorA;
            tempSetting.groups[groupNo].cursorB = cursorB;
            tempSetting.groups[groupNo].viewStartDataNo = 0;
            tempSetting.groups[groupNo].showCursorValue = false;
            if (gridTime > 0)
            {
                tempSetting.groups[groupNo].dataPerLine = CalcPrintDataPerLine(xScale, gridTime, dataProvider.Interval);
            }
            else
            {
                tempSetting.groups[groupNo].dataPerLine = 1;
            }

            // make temporary provider
            DateTime startTime;
            dataProvider.GetTime(startNo, out startTime);
            bool hasDataStatus = dataProvider.GetChannel(0).DataStatusExist;
            IDataProvider tempProvider = new MemDataProvider(dataProvider.Tags, startNo, startTime, dataProvider.Interval, dataProvider.DataNum, hasDataStatus, false);

            // create graph （須扣除左右上下軸長以容納軸線）
            int graphX = (int)(x * xScale);
            int graphY = (int)(y * yScale);
            int graphWidth = (int)((width - 20) * xScale);
            int graphHeight = (int)((height - 32) * yScale);
            GraphPane tempPane = new GraphPane(graphX, graphY, graphWidth, graphHeight, 0, FillMode.Left2Right, PColor.Black, PColor.LightGray, null, true);

            // make temporary waveform
            WaveForm tempWaveForm = new WaveForm(tempPane);
            tempWaveForm.Width = graphWidth;
            tempWaveForm.Height = graphHeight;
            tempWaveForm.Create();
            PColor white = new PColor(255, 255, 255);
            tempWaveForm.SetColor(white, foreColor, gridColor, cursorColor, white, white, markColor);
            tempWaveForm.SetDrawingFontSize(trendFontSize);
            tempWaveForm.SetScrollbarSize(0);
            tempWaveForm.SetMaxScale(1000000);
            tempWaveForm.SetHistoryMode(true);
            tempWaveForm.Setup(tempProvider);
            tempWaveForm.SetScale(true, xScale, yScale);
            tempWaveForm.UpdateSetting(tempSetting, groupNo, true);
            // The active wave comes from the caller, not from the live waveform.
            tempWaveForm.SetActiveWaveNo(activeWaveNo);
            tempWaveForm.Arrange();

            if (gridTime <= 0)
            {
                tempSetting.groups[groupNo].dataPerLine = CalcSuitableDataPerLine(tempWaveForm, dataProvider, startNo, endNo, xScale);
                tempWaveForm.UpdateSetting(tempSetting, groupNo, true);
                tempWaveForm.SetActiveWaveNo(activeWaveNo);
                tempWaveForm.Arrange();
            }

            long rangeBegin, rangeEnd;
            tempWaveForm.GetViewRangeCapacity(tempSetting.groups[groupNo].dataPerLine, out rangeBegin, out rangeEnd);

            if (startNo + rangeEnd > endNo)
            {
                pageEndDataNo = endNo;
            }
            else
            {
                pageEndDataNo = startNo + rangeEnd;
            }

            if (printOut)
            {
                // draw temporary
                if (gridTime <= 0)
                {
                    long curN = rangeEnd - rangeBegin + 1;
                    long printN = endNo - startNo + 1;
                    double zoom = (double)curN / printN;
                    tempWaveForm.SetTrendGridZoom(tempWaveForm.GetTrendGridZoom() * zoom);
                }

                for (long dataNo = startNo; dataNo <= pageEndDataNo; dataNo++)
                {
                    byte[] scanData = dataProvider.GetScanData(dataNo);
                    tempProvider.AppendData(dataNo, scanData);
                }

                // draw marks
                if (printMark)
                {
                    // With printMark false the printout carries no marks.
                    foreach (MarkData mark in markDataMgr.GetMark(0, long.MaxValue))
                    {
                        tempWaveForm.AppendMark(mark, false);
                    }
                }

                Print(tempPane, gr);
            }
        }

        /// <summary>
        /// Relays WaveForm cursor changes to CursorChangedEvent when a handler is assigned.
        /// </summary>
        public void OnCursorChanged(long cursorA, long cursorB)
        {
            if (CursorChangedEvent != null)
                CursorChangedEvent(cursorA, cursorB);
        }

        /// <summary>
        /// Tracking raises PauseOnEvent and every other mode raises PauseOffEvent, both with this
        /// as sender and null args. UpdateModeChangedEvent then follows for every change.
        /// </summary>
        public void OnUpdateModeChanged(MelviRix.Graph.Trend.UpdateMode newMode)
        {
            if (newMode == UpdateMode.Tracking)
            {
                if (PauseOnEvent != null)
                    PauseOnEvent(this, null);
            }
            else
            {
                if (PauseOffEvent != null)
                    PauseOffEvent(this, null);
            }

            if (UpdateModeChangedEvent != null)
                UpdateModeChangedEvent(newMode);
        }

        #region IMonitor 成員

        /// <summary>
        /// Stores the provider, applies the DPI scale and hands the provider and setting to the
        /// WaveForm. It then clears every drawn and stored mark, so marks from an earlier provider
        /// do not carry over.
        /// </summary>
        public void Setup(IDataProvider dataProvider, DisplaySetting displaySetting, int groupNo)
        {
            this.dataProvider = dataProvider;

            SetWaveFormScale();
            waveForm.Setup(dataProvider);
            waveForm.UpdateSetting(displaySetting, groupNo, true);
            waveForm.DeleteMark(0, long.MaxValue);
            markDataMgr.DeleteAll();

            this.groupNo = groupNo;
            // These are stored only after the WaveForm has accepted them; the print paths read
            // them.
            dispSetting = displaySetting;

            // Assigned with =, so repeated Setup calls replace the relay rather than stacking it.
            waveForm.YAxisChanged = delegate(object s, EventArgs e)
            {
                if (YAxisChanged != null)
                {
                    YAxisChanged(s, e);
                }
            };

            waveForm.DisplaySettingChanging = delegate(object s, EventArgs e)
            {
                if (DisplaySettingChanging != null)
                {
                    DisplaySettingChanging(s, e);
                }
            };
        }

        /// <summary>
        /// Does nothing, as does Stop; new data is drawn through UpdateData.
        /// </summary>
        public void Start()
        {
            
        }
        
        public void Stop()
        {
            
        }

        public void UpdateData(bool flush = true)
        {
            waveForm.UpdateData(flush);
        }

        /// <summary>
        /// Forwards to the WaveForm only. The setting and group kept from Setup, which the print
        /// paths use, stay unchanged.
        /// </summary>
        public void UpdateSetting(DisplaySetting setting, int groupNo, bool flush = true)
        {
            waveForm.UpdateSetting(setting, groupNo, flush);
        }

        public void UpdateCursor(long cursorA, long cursorB)
        {
            waveForm.UpdateCursor(cursorA, cursorB);
        }

        public void SetUpdateMode(UpdateMode mode)
        {
            waveForm.SetUpdateMode(mode);
        }

        public UpdateMode GetUpdateMode()
        {
            return waveForm.GetUpdateMode();
        }

        public void DrawAlarmAndData(long startNo, long endNo)
        {
            waveForm.DrawAlarmAndData(startNo, endNo);
        }

        /// <summary>
        /// Display redraws straight away so the new active wave shows.
        /// </summary>
        public void SetActiveWaveNo(int waveNo)
        {
            waveForm.SetActiveWaveNo(waveNo);
            waveForm.Display();
        }

        #endregion

        /// <summary>
        /// Converts the control's DPI into a scale relative to 96 DPI. Example: 144 DPI gives 1.5
        /// on both axes, and 96 DPI gives 1.
        /// </summary>
        private void SetWaveFormScale()
        {
            using (Graphics gr = this.CreateGraphics())
            {
                double hScale = gr.DpiX / 96.0;
                double vScale = gr.DpiY / 96.0;
                waveForm.SetScale(false, hScale, vScale);
            }
        }
    }
}
