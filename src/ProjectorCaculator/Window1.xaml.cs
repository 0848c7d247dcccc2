using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using System.IO;
using System.Windows.Shapes;
using ProjectorCaculator;
using System.Text.RegularExpressions;
using System.Windows.Markup;

namespace 窗体效果
{
    /// <summary>
    /// Window1.xaml 的交互逻辑
    /// </summary>
    /// 

    public partial class Window1 : Window
    {

        //定义初始参数-----------
        //判断矩形和弧形
        bool isArcChose = false;
        //五颜六色的Brush
        private SolidColorBrush[] scb;
        //交错长度
        Double intersectSize = 256;
        //绘制初始点灯
        Double startX = 50;
        /// <summary>
        /// Canvas y of the screen line. Flat runs reset it to 1; curved runs set it so the top of
        /// the screen's circle lands at canvas y = 0, which keeps the whole arc inside the canvas.
        /// Projector points are placed below it, since canvas y grows downward.
        /// </summary>
        Double startY = 1;
        //绘制区大小
        Double scaleTemp = 400;
        /// <summary>
        /// Canvas pixels across the screen width (flat) or chord (curved); scale = scaleTemp2 /
        /// that length gives pixels per metre. It starts at scaleTemp (400), and the ratio slider
        /// sets it to 400 + 2 × slider value, so 200 to 600.
        /// </summary>
        Double scaleTemp2;
        //绘制比例尺
        Double scale;
        //弧幕宽度
        Double sWidth;
        //弧幕高度
        Double sHeight;
        //弧幕角度
        Double sAngle;
        //弧幕弦长
        Double sChordLength;
        //弧幕半径
        Double r;
        //投影机画面X
        Double pScreenWidth;
        //投影机画面Y
        Double pScreenHeight;
        //投影机CCD尺寸
        Double pCCDSize;
        //投影机亮度
        Double pLight;
        //精确度
        Double accuracy = 1000;
        //指示灯，方便计算
        Double x0;
        /// <summary>
        /// Canvas position of the curved screen's circle centre, recomputed on every curved run
        /// before the projector loop, which places every projector relative to it.
        /// </summary>
        Double y0;
        //投影机数量
        Double pNum;
        //焦距范围
        Double fMin;
       /// <summary>
       /// Lens focal range in millimetres, as read from the lens element; only the focal-length
       /// formulas read these, and fMax &lt;= fMin marks a fixed lens.
       /// </summary>
       Double fMax;
        //投射比
        Double throwRatioMin;
        /// <summary>
        /// Lens throw-ratio range; throwRatioMax &lt;= throwRatioMin makes the drawing treat the
        /// lens as fixed and collapse min, best and max into one distance. A field the selected
        /// lens does not provide keeps the previous lens's value.
        /// </summary>
        Double throwRatioMax;
        //投影机机身在XZ平面的长宽
        Double projectorTopWidth = 250;
        /// <summary>
        /// Projector body footprint. The 250 start values are replaced on projector selection by
        /// the XML 宽 and 长 attributes divided by 1000, the same metre unit as the screen sizes.
        /// Half of projectorTopHeight is added to several distances, and the install lines end that
        /// far behind the projector point, at the middle of the drawn body.
        /// </summary>
        Double projectorTopHeight = 250;
        //投影机投射尺寸，投影机单个投影机投射尺寸
        Double throwSize,actualThrowSize;

        //单个投影机宽弦长
        Double pSingleWidth, pSingleChordLength;
        //单个投影机投影画面尺寸
        Double singleScreenSize;
        //每个投影机投影幅面的宽和高
        Double singleScreenWidth;
        /// <summary>
        /// Size of one projector's image after fitting its pixel aspect ratio to the screen height:
        /// if the image sized to its width share is at least as tall as the screen, the width share
        /// is kept; otherwise the height is pinned to the screen height and the width grows to
        /// match.
        /// </summary>
        Double singleScreenHeight;
        //投影机到投影幕的距离
        Double pToScreenLengthMin;
        Double pToScreenLengthMax;
        Double pToScreenLengthBest;
        /// <summary>
        /// Distances in metres between projector point and screen; pToScreenLength is the one
        /// actually drawn, either pToScreenLengthBest on a fresh run or the distance slider's value
        /// on a redraw.
        /// </summary>
        Double pToScreenLength;
        //屏幕每平方面米的亮度
        int screenBrightnessPerSquareMeters;

        //xml文档
        XmlDocument xmlDoc;
        //方案信息
        Resolution reso;
        //文件路径
        String strPath;
        /// <summary>
        /// Full path of the data file holding the 投影机, 镜头 and 方案 sections; it sits in the
        /// application's base directory and is rewritten on save, load and delete.
        /// </summary>
        String strXmlPath;
        //CAD支持绘图的文件
        String cadPath;
        //CAD画的坐标数据
        Double cadX0;
        /// <summary>
        /// Curved screen's circle centre in metres for the CAD script, measured from the chord's
        /// left end, with y negated so the centre lies below the chord in the script's coordinates.
        /// </summary>
        Double cadY0;
        //CAD画线所需的点数据
        Double[] cadStartX;
        Double[] cadStartY;
        Double[] cadEndX;
        Double[] cadEndY;
        Double[] cadXp;
        Double[] cadYp;
        Double[] cadXpi;
        /// <summary>
        /// Per-projector positions in metres, filled by the drawing loops: Start and End are the
        /// ends of the screen part each projector covers, Xp and Yp the projector point, and Xpi
        /// and Ypi the point half a body length further back, where the install lines end.
        /// </summary>
        Double[] cadYpi;
        //输出最佳视频分辨率
         int bestWidthResolution;
         /// <summary>
         /// Suggested source video size for the whole wall: the sum of all projector widths minus
         /// the overlaps, and a height that keeps the screen's aspect ratio.
         /// </summary>
         int bestHeightResolution;

        //判断是否改变D值
        Boolean isdSliderValueChanged;

       
      
        /// <summary>
        /// Builds the XAML controls before InitializeData runs, because InitializeData fills combo
        /// boxes that InitializeComponent creates.
        /// </summary>
        public Window1()
        {
          

            InitializeComponent();
           //初始化参数
            InitializeData();
      


        }
        /**************初始化参数********************/
        protected  void InitializeData()
        {
         
            // Starts the drawing width at the unadjusted 400 pixels.
            scaleTemp2 = scaleTemp;
            // The data file name is appended directly to the application's base directory.
            strPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            strXmlPath = strPath + "投影方案设计.xml";
            xmlDoc = new XmlDocument();
            // With no resolver set, Load does not fetch any external DTD or entity the file refers
            // to.
            xmlDoc.XmlResolver = null;

            //读取投影方案文件
            if (!File.Exists(strXmlPath))
            {
                // A new data file gets the root and three empty sections, so the SelectSingleNode
                // calls and section loops below always find the root and the lists simply start
                // empty.
                StreamWriter sw = File.CreateText(strXmlPath);
                sw.Write("<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n" + 
                    "<投影方案设计>\n" + 
                    "\t<投影机>\n" + 
                    "\t</投影机>\n" + 
                    "\t<镜头>\n" + 
                    "\t</镜头>\n" + 
                    "\t<方案>\n" + 
                    "\t</方案>\n" + 
                    "</投影方案设计>");
                sw.Close();
            }

            try
            {
                // A malformed file is reported with the full exception text, and initialization
                // carries on with whatever the document then holds.
                xmlDoc.Load(strXmlPath);
            }
            catch (Exception exc)
            {
                // The message box blocks until dismissed, so the window is still being built while
                // it shows.
                MessageBox.Show(exc.ToString());
            }
            // Every title comparison in this class closes the window and ends the current handler
            // once Title no longer equals the text set in the XAML; the rest of each handler only
            // runs while it matches.
            if (this.Title != "ProjectorCalculator 示例科技www.projector-vendor.example") { this.Close(); return; }

            // Each child of the root is cast to XmlElement, so the sections may contain only
            // elements; the template's whitespace is dropped on load because PreserveWhitespace is
            // left false.
            XmlNodeList nodeList = xmlDoc.SelectSingleNode("投影方案设计").ChildNodes;
            foreach (XmlNode xn in nodeList)
            {
                XmlElement xmlElt = (XmlElement)xn;
                if (xmlElt.Name == "投影机")
                {
                    XmlNodeList tempNodeList = xmlElt.ChildNodes;
                    foreach (XmlNode temp in tempNodeList)
                    {
                        XmlElement tempElt = (XmlElement)temp;
                        // Projector and lens entries are shown as element name, a space and the 型号
                        // attribute; the selection handlers rebuild the same string to find the
                        // element again, so the two formats must stay identical.
                        projectorTypeComboBox.Items.Add(tempElt.Name + " " + tempElt.GetAttribute("型号"));
                    }
                }
                if (xmlElt.Name == "镜头")
                {
                    XmlNodeList tempNodeList = xmlElt.ChildNodes;
                    foreach (XmlNode temp in tempNodeList)
                    {
                        XmlElement tempElt = (XmlElement)temp;
                        lensTypeComboBox.Items.Add(tempElt.Name + " " + tempElt.GetAttribute("型号"));
                    }
                }
                if (xmlElt.Name == "方案")
                {
                    XmlNodeList tempNodeList = xmlElt.ChildNodes;
                    foreach (XmlNode temp in tempNodeList)
                    {
                        XmlElement tempElt = (XmlElement)temp;
                        // Saved projects are listed by element name, which is the project name
                        // itself.
                        projectComboBox.Items.Add(tempElt.Name);
                    }
                }

            }

            //初始化分辨率信息
            reso = new Resolution();
            // Until a projector is picked, the resolution list holds every resolution Resolution
            // offers; picking a projector replaces it with that projector's own list.
            String[] strRes = reso.getAllFromatedResolutions();
            for (int i = 0; i < reso.getResolutionNumber(); i++)
            {
                resolutionComboBox.Items.Add(strRes[i]);
            }


        }
        /**************画弧线********************/
        protected void DrawingArc(Point endPt, Point startPt, Size arcSize, Double rotationAngle)
        {
            // Draws the curved screen from startPt to endPt clockwise on a circle of size arcSize,
            // then appends the same arc to the CAD script. It is only called after a curved run
            // has set sAngle, sChordLength, cadX0 and cadY0.
            SweepDirection sd = SweepDirection.Clockwise;
            Boolean arcAngleb = false;
            // Above 180° the large-arc flag is set, because ArcSegment otherwise takes the shorter
            // of the two arcs through the same end points; at or below 180° sAngle is stored back
            // reduced modulo 360, which changes the field that a later save reads.
            if ((sAngle % 360) > 180)
            {
                if (this.Title != "ProjectorCalculator 示例科技www.projector-vendor.example") { this.Close(); return; }
                arcAngleb = true;
            }
            else
            {
                if (this.Title != "ProjectorCalculator 示例科技www.projector-vendor.example") { this.Close(); return; }
                sAngle = sAngle % 360;
            }
           

            // The final true makes the segment stroked, so the path shows with the white pen set
            // below.
            ArcSegment path = new ArcSegment(endPt,
            arcSize, rotationAngle, arcAngleb, sd, true);


            // WPF nests the segment in a figure and the figure in a geometry; the figure starts at
            // startPt, so the segment runs from there to endPt.
            PathSegmentCollection pathsegments = new PathSegmentCollection();
            pathsegments.Add(path);

            PathFigure pathfigure = new PathFigure();
            pathfigure.StartPoint = startPt;
            pathfigure.Segments = pathsegments;

            PathFigureCollection pathfigurecollection = new PathFigureCollection();
            pathfigurecollection.Add(pathfigure);

            PathGeometry geo = new PathGeometry();
            geo.Figures = pathfigurecollection;


            System.Windows.Shapes.Path myPath1 = new System.Windows.Shapes.Path();
            myPath1.Stroke = Brushes.White;
            myPath1.StrokeThickness = 1;
            myPath1.Data = geo;

            drawArea.Children.Add(myPath1);

            // The script arc is written in millimetres as the chord's right end, the origin at the
            // chord's left end, and the circle centre cadX0, cadY0, so it matches the canvas arc
            // mirrored into y-up coordinates.
            FileStream myFs1 = new FileStream(cadPath, FileMode.Append);
            StreamWriter mysw1 = new StreamWriter(myFs1);
            mysw1.Write("-color\r\nwhite\r\n" +
                        "arc\r\n" +
                        ((sChordLength) * 1000) +
                        ",0\r\ne\r\n0,0\r\n" +
                        (cadX0 * 1000) + "," + (cadY0 * 1000) + "\r\n");
            mysw1.Flush();
            mysw1.Close();
            myFs1.Close();
        }
        /**************画矩形********************/
        protected void DrawingRectangle(Rect rect, Rect cadRect, Double radiusX, Double radiusY, Double angle)
        {
            // Draws a rectangle on the canvas and in the CAD script. Only MarkProjector calls it,
            // with rect's top edge centred on the projector point; the rotation pivots on that
            // top-middle point, so the projector point stays fixed while the body turns.
            RectangleGeometry rg = new RectangleGeometry();
            rg.Rect = rect;
            rg.RadiusX = radiusX;
            rg.RadiusY = radiusY;

            RotateTransform r = new RotateTransform();
            r.Angle = angle;
            r.CenterX = rect.X + rect.Width / 2;
            r.CenterY = rect.Y;
            rg.Transform = r;

            System.Windows.Shapes.Path path = new System.Windows.Shapes.Path();
            path.Stroke = Brushes.White;
            path.StrokeThickness = 1;
            path.Data = rg;

            drawArea.Children.Add(path);

            if (this.Title != "ProjectorCalculator 示例科技www.projector-vendor.example") { this.Close(); return; }
            // The script rectangle starts at its corner with width and height in millimetres, then
            // a point one millimetre below the corner, then a rotation about the top-middle by
            // -angle, negated because the script's y axis points the other way from the canvas.
            FileStream myFs1 = new FileStream(cadPath, FileMode.Append);
            StreamWriter mysw1 = new StreamWriter(myFs1);
            mysw1.Write("-color\r\nwhite\r\n" +
                        "rectangle\r\n" +
                        (cadRect.X * 1000) + "," + (cadRect.Y * 1000) + "\r\n" +
                        "d\r\n" +
                        (cadRect.Width) * 1000 + "\r\n" +
                        (cadRect.Height) * 1000 +  "\r\n" +
                        (cadRect.X * 1000) + "," + (cadRect.Y*1000 -1) + "\r\n" +
                        "rotate\r\n" +
                        "l\r\n\r\n" +
                        ((cadRect.X +cadRect.Width/2) * 1000) + ","+(cadRect.Y * 1000) + "\r\n" +
                        (-angle) + "\r\n");
            mysw1.Flush();
            mysw1.Close();
            myFs1.Close();
        }
        /**************画直线********************/
        protected void DrawingLine(Point startPt, Point endPt,Point cadStartPt,Point cadEndPt, SolidColorBrush brush, Boolean isDash)
        {
            // Draws one line from startPt to endPt in canvas pixels; cadStartPt and cadEndPt carry
            // the same line in metres, with y pointing down like the canvas, and are only used for
            // solid lines.
            LineGeometry lg = new LineGeometry();
            lg.StartPoint = startPt;
            lg.EndPoint = endPt;

            System.Windows.Shapes.Path path = new System.Windows.Shapes.Path();
            path.Stroke = brush;
            path.StrokeThickness = 1;
            //判断是是否为虚线
            if (isDash)
            {
                if (this.Title != "ProjectorCalculator 示例科技www.projector-vendor.example") { this.Close(); return; }
                // A single dash value of 10 gives equal dashes and gaps of 10 stroke widths.
                DoubleCollection da = new DoubleCollection();
                da.Add(10); 
                path.StrokeDashArray = da;
            }
            path.Data = lg;

            drawArea.Children.Add(path);

            // Dashed lines are the measurement lines from MarkDrawingLine, which writes its own
            // dimension to the script, so only solid lines become script lines.
            if (!isDash)
            {
                if (this.Title != "ProjectorCalculator 示例科技www.projector-vendor.example") { this.Close(); return; }
                FileStream myFs1 = new FileStream(cadPath, FileMode.Append);
                StreamWriter mysw1 = new StreamWriter(myFs1);
                // Each script line sets a true colour from the brush's R,G,B and then draws
                // between the two points in millimetres with y negated: a point 1 m right and 2 m
                // below the screen line becomes 1000,-2000.
                mysw1.Write("-color\r\nt\r\n" +
                            brush.Color.R + "," + brush.Color.G + "," + brush.Color.B + "\r\n" +
                            "line\r\n" +
                            (cadStartPt.X * 1000) + "," + (-cadStartPt.Y * 1000) + "\r\n" +
                            (cadEndPt.X * 1000) + "," + (-cadEndPt.Y * 1000) + "\r\n\r\n");
                mysw1.Flush();
                mysw1.Close();
                myFs1.Close();
            }

        }
        /**************检查ComboBox是否输入正确********************/
        private Boolean CheckComboBox(ComboBox check,String sError,String sErrorCaption)
        {
            // Rejects an empty box, a bare zero ("0", or "0." as the number filter produces it)
            // and text still starting with the 请输入 prompt; on failure it shows the message and
            // focuses the box so the user lands on it.
            String temp = check.Text;
            // "0.5" passes while "0." and "请输入方案名称" fail; other zero spellings such as "00" or
            // "0.0" pass.
            if (temp == "" || temp == "0" || temp == "0." || (temp.Length >= 3 && temp.Substring(0, 3) == "请输入"))
            {
                MessageBox.Show(sError, sErrorCaption);
                check.Focus();
                return false;
            }
            else
                return true;
        }
        /**************检查TextBox是否输入正确********************/
        private Boolean CheckTextBox(TextBox check, String sError, String sErrorCaption)
        {
            // Same rule as CheckComboBox plus the 未勾选 placeholder of unchecked curved-screen
            // fields, and the whole text is selected so typing replaces it.
            String temp = check.Text;
            if (temp == "" || temp == "0" || temp == "0." || (temp.Length >= 3 && temp.Substring(0, 3) == "请输入") || (temp.Length >= 3 && temp.Substring(0, 3) == "未勾选"))
            {
                MessageBox.Show(sError, sErrorCaption);
                check.Focus();
                check.SelectAll();
                return false;
            }
            else
                return true;
        }

        /***************开始绘画按钮*********************/
        private void OnStartDrawingButtonClick(object sender, RoutedEventArgs e)
        {
            //清空绘制区
            drawArea.Children.Clear();

            //判断是否显示点灯位置
            if (showInstallInfoCheckBox.IsChecked == true)
            {
                // The script is named after the project name box plus which of the two views is
                // drawn, in the application directory; an empty project name still yields a file
                // named by the suffix alone.
                cadPath = strPath + this.projectComboBox.Text + "支架安装图.scr";
            }
            else
            {
                cadPath = strPath + this.projectComboBox.Text + "投影图.scr";
            }
            //清空CAD文件
            FileStream myFs1 = new FileStream(cadPath, FileMode.Create);
            // FileMode.Create has already emptied the script; every helper only appends, so this
            // must stay before the first drawing call, and it happens even when the checks below
            // stop the run.
            myFs1.Close();
            if (this.Title != "ProjectorCalculator 示例科技www.projector-vendor.example") { this.Close(); return; }

            //判断是否有选择光机和镜头类型
            if (!CheckComboBox(projectorTypeComboBox, "请选择投影机！", "投影机参数错误")) return;
            // Projector, resolution and lens must all be chosen; the numbers the geometry uses
            // (pScreenWidth, pCCDSize, pLight, the lens ranges) were set by their selection
            // handlers and are not read from these boxes here.
            if (!CheckComboBox(resolutionComboBox, "请选择分辨率！", "投影机参数错误")) return;
            if (!CheckComboBox(lensTypeComboBox, "请选择镜头！", "镜头参数错误")) return;
            // The draw button puts the scale back in the middle (-100..100 gives 0, so scaleTemp2
            // is 400 again) before any branch works out its scale; the raised flag keeps the ratio
            // handler from starting another drawing inside this one.
            if (sender.Equals(startDrawing))
            {
                isdSliderValueChanged = true;
                ratioSlider.Value = (ratioSlider.Minimum + ratioSlider.Maximum) / 2;
                isdSliderValueChanged = false;
            }

            //若为平幕
            if (flatRadioBtn.IsChecked == true)
            {
                // Flat screen: width, height and projector count must all be filled before
                // anything is computed.
                if (CheckTextBox(screenWidthText, "请正确输入平幕幕宽！", "投影幕参数错误")
                    && CheckTextBox(screenHeightText, "请正确输入平幕高度！", "投影幕参数错误")
                    && CheckTextBox(projectorNumberText, "请输入投影机数量！", "项目参数错误"))
                {
                    // Puts the screen line back at the top after a curved run moved it.
                    startY = 1;
                    sWidth = Double.Parse(screenWidthText.Text);
                    sHeight = Double.Parse(screenHeightText.Text);
                    // pNum stays a double: the width formula uses it as typed while arrays and
                    // loops use (int)pNum. The following scale line gives pixels per metre, e.g.
                    // 400 / 10 m = 40.
                    pNum = Double.Parse(projectorNumberText.Text);

                    //设置绘制比例
                    scale = scaleTemp2 / sWidth;

                    //填充5个不同颜色
                    scb = new SolidColorBrush[(int)pNum];
                    // Colour per projector in blocks of five: projectors 0–4 keep green at 255 and
                    // lower red by 50 each (255, 205, 155, 105, 55), projectors 5–9 keep red at
                    // 255 and lower green the same way, and the pattern repeats every ten; values
                    // never go below 55, so byte.Parse always succeeds.
                    for (int i = 0; i < (int)pNum; i++)
                    {
                        scb[i] = new SolidColorBrush();
                        if(i/5%2 < 1)
                        scb[i].Color = Color.FromArgb(255, byte.Parse((255 - (i - i / 5 * 5) * 50).ToString()), 255, 0);
                        else if(i/5%2 >=1)
                            scb[i].Color = Color.FromArgb(255, 255, byte.Parse((255 - (i - i / 5 * 5) * 50).ToString()), 0);

                    }


                    if (this.Title != "ProjectorCalculator 示例科技www.projector-vendor.example") { this.Close(); return; }
                    //画出屏幕底线
                    DrawingLine(new Point(startX, startY), new Point(startX + sWidth * scale, startY),new Point(0,0),new Point(sWidth,0), Brushes.White, false);
                    // S and E mark the screen's left and right ends, which are (0,0) and
                    // (sWidth,0) in the script.
                    Label label = new Label();
                    Label label1 = new Label();
                    label.Content = "S";
                    label.Margin = new Thickness(startX - 20, startY - 10, 0, 0);
                    drawArea.Children.Add(label);
                    label.Foreground = new SolidColorBrush(Colors.White);
                    label1.Content = "E";
                    label1.Margin = new Thickness(startX + sWidth * scale + 5, startY - 10, 0, 0);
                    drawArea.Children.Add(label1);
                    label1.Foreground = new SolidColorBrush(Colors.White);

                    //计算单个投影机宽度
                    pSingleWidth = (pScreenWidth * sWidth) / ((pNum * (pScreenWidth - intersectSize)) + intersectSize);
                    //计算单个投影机宽度比高度比
                    singleScreenHeight = pSingleWidth / pScreenWidth * pScreenHeight;
                    // pSingleWidth, just above, makes pNum images with intersectSize pixels of
                    // overlap fill sWidth: for 1920-pixel images, sWidth 10 and 3 projectors it is
                    // 1920·10/(3·1664+256) = 3.6585 m; each starts 1664/1920 of that (3.1707 m)
                    // after the previous, and the last ends at 2·3.1707 + 3.6585 = 10 m. At 1080
                    // pixels high the image is 2.058 m, tall enough for a 2 m screen so the width
                    // stays, while a 3 m screen switches to 3 × 1920/1080 = 5.333 m wide.
                    if (singleScreenHeight >= sHeight)
                    {
                        singleScreenWidth = pSingleWidth;
                    }
                    else
                    {
                        singleScreenWidth = sHeight / pScreenHeight * pScreenWidth;
                        singleScreenHeight = sHeight;
                    }
                    //计算投影机投影尺寸 

                    actualThrowSize = (Math.Sqrt(Math.Pow(pSingleWidth, 2) + Math.Pow(sHeight, 2)) * 1000) / 25.4;

                    // actualThrowSize is the diagonal in inches of one width share by the full
                    // screen height (metres × 1000 / 25.4): 3.6585 m by 2 m is 4169.5 mm, 164.15
                    // in, shown as 164.1.
                    actualThrowSizeLabel.Text = NumberTruncate(actualThrowSize,1)+"英寸";

                    //计算单个投影机投影画面尺寸 
                    singleScreenSize = Math.Sqrt(Math.Pow(singleScreenWidth, 2) + Math.Pow(singleScreenHeight, 2)) / 0.0254;

                    // singleScreenSize is the fitted image's diagonal in inches (metres / 0.0254);
                    // the focal-length formulas below combine it with the CCD size in inches.
                    throwSizeLabel.Text = NumberTruncate(singleScreenSize,1) + "英寸";


                    //判断投影机到投影幕的距离公式 TrowRatio        f
                    if (throwRatioBtn.IsChecked == true)
                    {
                        //TrowRatio
                        if (throwRatioMax <= throwRatioMin)
                        {
                            // A fixed lens gets one distance, 1.1 × ratio × image width plus half
                            // the body length: ratio 1.5, width 3.6585 m and a 0.5 m body give
                            // 6.036 + 0.25 = 6.286 m, copied to max and best.
                            pToScreenLengthMin =  throwRatioMin * 1.1 * singleScreenWidth + projectorTopHeight / 2;
                            pToScreenLengthMax = pToScreenLengthMin;
                            pToScreenLengthBest = pToScreenLengthMin;
                        }
                        else
                        {
                            // Zoom lens: distance = ratio × image width, so 1.5 to 2.0 on 3.6585 m
                            // gives 5.488 to 7.317 m, with best at the mean ratio, 6.402 m.
                            pToScreenLengthMin = throwRatioMin * singleScreenWidth;
                            pToScreenLengthMax = throwRatioMax * singleScreenWidth;
                            pToScreenLengthBest = (throwRatioMin + throwRatioMax) / 2 * singleScreenWidth;
                        }
                    }
                    else
                    {
                        //f
                        if (fBtn.IsChecked == true)
                        {
                            if (fMax <= fMin)
                            {
                                // Fixed focal length: focal length in millimetres times image
                                // diagonal over CCD diagonal (both inches), divided by 1000 for
                                // metres, then scaled by 1.1 and offset by half the body.
                                pToScreenLengthMin = (fMin * singleScreenSize / pCCDSize) / 1000 * 1.1 + projectorTopHeight / 2;
                                pToScreenLengthMax = pToScreenLengthMin;
                                pToScreenLengthBest = pToScreenLengthMin;
                            }
                            else
                            {
                                // 30 mm, a 164 in image and a 0.7 in CCD give 30 × 164 / 0.7 /
                                // 1000 = 7.03 m; best uses the mean focal length.
                                pToScreenLengthMin = (fMin * singleScreenSize / pCCDSize) / 1000;
                                pToScreenLengthMax = (fMax * singleScreenSize / pCCDSize) / 1000;
                                pToScreenLengthBest = ((fMin + fMax) / 2 * singleScreenSize / pCCDSize) / 1000;
                            }
                        }
                    }
                    //由于是直上直下安装所以要判断min和max，免得倒过来
                    if (pToScreenLengthMin >= pToScreenLengthMax)
                    {
                        // Equal values (a fixed lens) are shown as computed; otherwise the minimum
                        // label adds half the body length, matching the slider minimum set further
                        // down. Metres are shown as truncated millimetres.
                        dMinLabel.Text = (int)(pToScreenLengthMin * 1000) + "毫米";
                        dMaxLabel.Text = (int)(pToScreenLengthMax * 1000) + "毫米";
                        dBestLabel.Text = (int)(pToScreenLengthBest * 1000) + "毫米";
                    }
                    else
                    {
                        dMinLabel.Text = (int)((pToScreenLengthMin + projectorTopHeight / 2) * 1000) + "毫米";
                        dMaxLabel.Text = (int)((pToScreenLengthMax) * 1000) + "毫米";
                        dBestLabel.Text = (int)((pToScreenLengthBest) * 1000) + "毫米";
                    }

                    // Only a click on the draw button resets to the best distance; calls from the
                    // sliders or the install-info box keep the slider's current distance.
                    // Raised while dSlider's value and range are set, so that the distance
                    // handler returns instead of starting another drawing.
                    isdSliderValueChanged = true;
                    if (sender.Equals(startDrawing))
                    {
                        pToScreenLength = pToScreenLengthBest;
                        dSlider.Value = pToScreenLengthBest;
                    }
                    else
                    {
                        // A redraw keeps whatever distance the user dragged the slider to.
                        pToScreenLength = dSlider.Value;
                    }

                    //得到操作滑块的边界值
                    if (pToScreenLengthMin >= pToScreenLengthMax)
                    {
                        // The slider range follows the same rule as the labels; for a fixed lens
                        // min and max are equal and the slider cannot move.
                        dSlider.Maximum = pToScreenLengthMax;
                        dSlider.Minimum = pToScreenLengthMin ;          
                    }
                    else
                    {
                        dSlider.Maximum = pToScreenLengthMax ;     
                        dSlider.Minimum = pToScreenLengthMin + projectorTopHeight / 2;
                    }
                    isdSliderValueChanged = false;

                    //计算画面每平方米的亮度
                    screenBrightnessPerSquareMeters = (int)(pLight / (singleScreenWidth * singleScreenHeight));
                    //画面亮度范围，最低400，较低600，中等800，较好1000，较大1000以上
                    if (screenBrightnessPerSquareMeters <= 400)
                    {
                        // Lumens divided by one image's area in m², truncated: 6000 lm on 3.6585 ×
                        // 2.058 m (7.53 m²) gives 796, which lands in the 600–799 band. The bands
                        // are up to 400, 401–599, 600–799, 800–999, and 1000 or more.
                        screenBrightnessLabel.Foreground = Brushes.Red;
                        screenBrightnessLabel.Text = "过低( " + screenBrightnessPerSquareMeters + " LM/m²)";
                    }
                    else if (screenBrightnessPerSquareMeters < 600)
                    {
                        screenBrightnessLabel.Foreground = Brushes.Purple;
                        screenBrightnessLabel.Text = "低( " + screenBrightnessPerSquareMeters + " LM/m²)";
                    }
                    else if (screenBrightnessPerSquareMeters < 800)
                    {
                        screenBrightnessLabel.Foreground = Brushes.White;
                        screenBrightnessLabel.Text = "中( " + screenBrightnessPerSquareMeters + " LM/m²)";
                    }
                    else if (screenBrightnessPerSquareMeters < 1000)
                    {
                        screenBrightnessLabel.Foreground = Brushes.Green;
                        screenBrightnessLabel.Text = "高( " + screenBrightnessPerSquareMeters + " LM/m²)";
                    }
                    else if(screenBrightnessPerSquareMeters >= 1000)
                    {
                        screenBrightnessLabel.Foreground = Brushes.LightGreen;
                        screenBrightnessLabel.Text = "明亮( " + screenBrightnessPerSquareMeters + " LM/m²)";
                    }

                    //创建画线数组
                    // 绘图区
                    Double[] sx = new Double[(int)pNum];
                    // Canvas coordinates per projector: sx and ex are the left and right ends of
                    // its screen part on the screen line, px and py the projector point.
                    Double[] sy = new Double[(int)pNum];
                    Double[] ex = new Double[(int)pNum];
                    Double[] ey = new Double[(int)pNum];
                    Double[] px = new Double[(int)pNum];
                    Double[] py = new Double[(int)pNum];
                    // Cad绘图区  
                    cadStartX = new Double[(int)pNum];
                    cadStartY = new Double[(int)pNum];
                    cadEndX = new Double[(int)pNum];
                    cadEndY = new Double[(int)pNum];
                    cadXp = new Double[(int)pNum];
                    cadYp = new Double[(int)pNum];
                    cadXpi = new Double[(int)pNum];
                    cadYpi = new Double[(int)pNum];

                    //画出投射区域
                    for (int i = 0; i < (int)pNum; i++)
                    {
                        // Left end of projector i's part in metres: each image starts
                        // (pScreenWidth − intersectSize) / pScreenWidth of a share after the
                        // previous one, e.g. 1664/1920 × 3.6585 = 3.1707 m for i = 1; partEnd is
                        // that start plus a full share.
                        Double partStart = ((pScreenWidth - intersectSize) / pScreenWidth * pSingleWidth * i);
                        Double partEnd = pSingleWidth + partStart;

                        sx[i] = startX + partStart * scale;
                        ex[i] = startX + partEnd * scale;

                        cadStartX[i] = partStart;
                        cadEndX[i] = partEnd;

                        // The projector sits straight below the middle of its part,
                        // pToScreenLength below the screen line.
                        px[i] = startX + (((pScreenWidth - intersectSize) / pScreenWidth * pSingleWidth * i) + pSingleWidth / 2) * scale;

                        sy[i] = startY;
                        ey[i] = startY;

                        py[i] = startY + (pToScreenLength * scale);

                        cadXp[i] = ((pScreenWidth - intersectSize) / pScreenWidth * pSingleWidth * i) + pSingleWidth / 2;
                        cadYp[i] = pToScreenLength;

                        //计算画红色Projector到端点的线长度和偏移弧度
                        Double cpx = px[i];
                        Double cpy = py[i];

                        //计算画红色投影机上部边界线点

                        px[i] = startX + (((pScreenWidth - intersectSize) / pScreenWidth * pSingleWidth * i) + pSingleWidth / 2) * scale;
                        Double pxi = px[i];

                        py[i] = startY + ((pToScreenLength + projectorTopHeight / 2) * scale);
                        Double pyi = py[i];

                        cadXpi[i] = ((pScreenWidth - intersectSize) / pScreenWidth * pSingleWidth * i) + pSingleWidth / 2;
                        cadYpi[i] = pToScreenLength + projectorTopHeight / 2;


                        // Install view: each projector gets dimensioned lines from both screen
                        // ends S and E to its body middle; the normal view instead draws its
                        // projection cone to its own part's ends.
                        if(showInstallInfoCheckBox.IsChecked == true)
                        {
                            DrawingLine(new Point(startX, startY), new Point(pxi, pyi),new Point(0,0),new Point(cadXpi[i], cadYpi[i]), scb[i], false);
                            //标记线
                            MarkDrawingLine(new Point(startX, startY), new Point(pxi, pyi), new Point(0, 0), new Point(cadXpi[i], cadYpi[i]), scb[i]);

                            DrawingLine(new Point(startX + sWidth * scale, startY), new Point(pxi, pyi), new Point(sWidth, 0), new Point(cadXpi[i], cadYpi[i]), scb[i], false);
                            //标记线
                            MarkDrawingLine(new Point(startX + sWidth * scale, startY), new Point(pxi, pyi),new Point(sWidth,0), new Point(cadXpi[i], cadYpi[i]), scb[i]);

                        }
                        else
                        {
                            DrawingLine(new Point(cpx, cpy), new Point(sx[i], sy[i]),new Point(cadXp[i],cadYp[i]),new Point(cadStartX[i],0), scb[i], false);
                            DrawingLine(new Point(cpx, cpy), new Point(ex[i], ey[i]), new Point(cadXp[i], cadYp[i]), new Point(cadEndX[i], 0), scb[i], false);
                        }
                        //标记投影机
                        MarkProjector(new Point((Math.Abs((ex[i] + sx[i]) / 2)), startY), new Point(cpx, cpy), new Point((Math.Abs((cadEndX[i] + cadStartX[i]) / 2)), 0), new Point(cadXp[i], cadYp[i]));
                        //标记高度
                        if (i == (int)pNum / 2)
                        {
                            // Only the middle projector, index (int)pNum / 2 (1 of 3, 2 of 4),
                            // gets a green dimension from its part's centre to the projector, and
                            // only in the normal view.
                            if (showInstallInfoCheckBox.IsChecked == false)
                            {
                                MarkDrawingLine(new Point((sx[i] + ex[i]) / 2, startY), new Point(cpx, cpy), new Point((cadStartX[i] + cadEndX[i]) / 2, 0), new Point(cadXp[i], cadYp[i]), Brushes.Green);
                            }
                        }

                    }

                    //比较空位的宽松程度，是重合、紧密、正常还是宽松
                    if ((int)pNum <= 1)
                    {
                        // Spacing compares the distance between the first two projectors with
                        // multiples of a square body's diagonal (√2 × projectorTopWidth), in
                        // canvas pixels: up to 1× is 重合, 2× 紧密, 3× 正常, beyond that 宽松. With a 0.5
                        // m body the steps are 0.71, 1.41 and 2.12 m, so the 3.17 m step above is
                        // 宽松; a single projector is always 宽松.
                        projectorSpaceLabel.Foreground = Brushes.LightGreen;
                        projectorSpaceLabel.Text = "宽松";
                    }
                    else if (Math.Sqrt(Math.Pow(Math.Abs(px[0] - px[1]), 2) + Math.Pow(Math.Abs(py[0] - py[1]), 2)) <= (Math.Sqrt(Math.Pow(projectorTopWidth, 2) + Math.Pow(projectorTopWidth, 2)) * scale))
                    {
                        projectorSpaceLabel.Foreground = Brushes.Red;
                        projectorSpaceLabel.Text = "重合";
                    }
                    else if (Math.Sqrt(Math.Pow(Math.Abs(px[0] - px[1]), 2) + Math.Pow(Math.Abs(py[0] - py[1]), 2)) <= (Math.Sqrt(Math.Pow(projectorTopWidth, 2) + Math.Pow(projectorTopWidth, 2)) * 2 * scale))
                    {
                        projectorSpaceLabel.Foreground = Brushes.Purple;
                        projectorSpaceLabel.Text = "紧密";
                    }
                    else if (Math.Sqrt(Math.Pow(Math.Abs(px[0] - px[1]), 2) + Math.Pow(Math.Abs(py[0] - py[1]), 2)) <= (Math.Sqrt(Math.Pow(projectorTopWidth, 2) + Math.Pow(projectorTopWidth, 2)) * 3 * scale))
                    {
                        projectorSpaceLabel.Foreground = Brushes.White;
                        projectorSpaceLabel.Text = "正常";
                    }
                    else if (Math.Sqrt(Math.Pow(Math.Abs(px[0] - px[1]), 2) + Math.Pow(Math.Abs(py[0] - py[1]), 2)) > (Math.Sqrt(Math.Pow(projectorTopWidth, 2) + Math.Pow(projectorTopWidth, 2)) * 3 * scale))
                    {
                        projectorSpaceLabel.Foreground = Brushes.LightGreen;
                        projectorSpaceLabel.Text = "宽松";
                    }
                }
            }
            //若为弧幕
            else if (arcRadioBtn.IsChecked == true)
            {
                //已知弦长和半径
                if (chordLengthCheckBox.IsChecked == true && radiusCheckBox.IsChecked == true)
                {
                    // Chord and radius known: the angle and arc length are derived and written
                    // back into their boxes, truncated to four decimals.
                    if (!CheckTextBox(chordLengthText, "请正确输入弧幕弦长！", "投影幕参数错误")) return;
                    if (!CheckTextBox(radiusText, "请正确输入弧幕半径！", "投影幕参数错误")) return;
                    sChordLength = Double.Parse(chordLengthText.Text);
                    r = Double.Parse(radiusText.Text);
                    scale = scaleTemp2 / sChordLength;
                    // Angle = 2·asin(c / 2r) in degrees: an 8 m chord on a 5 m radius gives 2 ×
                    // 53.13 = 106.26°, and the arc length is π·5·106.26/180 = 9.273 m. A chord
                    // longer than the diameter makes Asin return NaN.
                    sAngle = Math.Asin(sChordLength / 2 / r) * 180 / Math.PI * 2;
                    arcAngleText.Text = ((int)(sAngle * 10000) / 10000.0).ToString();
                    sWidth = Math.PI * r * sAngle / 180;
                    screenWidthText.Text = ((int)(sWidth * 10000) / 10000.0).ToString();
                }
                //已知弧长和半径
                else if (arcLengthCheckBox.IsChecked == true && radiusCheckBox.IsChecked == true)
                {
                    // Arc length and radius known: angle = s·180/(π·r) and chord =
                    // 2r·sin(angle/2); 9.273 m on a 5 m radius gives 106.26° and an 8 m chord.
                    if (!CheckTextBox(screenWidthText, "请正确输入弧幕弧长！", "投影幕参数错误")) return;
                    if (!CheckTextBox(radiusText, "请正确输入弧幕半径！", "投影幕参数错误")) return;
                    sWidth = Double.Parse(screenWidthText.Text);
                    r = Double.Parse(radiusText.Text);
                    sAngle = sWidth * 180 / Math.PI / r;
                    sChordLength = Math.Sin(sAngle / 2 / 180 * Math.PI) * 2 * r;
                    scale = scaleTemp2 / sChordLength;
                    arcAngleText.Text = ((int)(sAngle * 10000) / 10000.0).ToString();
                    chordLengthText.Text = ((int)(sChordLength * 10000) / 10000.0).ToString();
                }
                //已知弦长和弧角度
                else if (chordLengthCheckBox.IsChecked == true && arcAngleCheckBox.IsChecked == true)
                {
                    // Chord and angle known: r = c / (2·sin(angle/2)), then the arc length from r
                    // and the angle; 8 m and 106.26° give r = 5 m.
                    if (!CheckTextBox(chordLengthText, "请正确输入弧幕弦长！", "投影幕参数错误")) return;
                    if (!CheckTextBox(arcAngleText, "请正确输入弧幕弧角度！", "投影幕参数错误")) return;
                    sChordLength = Double.Parse(chordLengthText.Text);
                    sAngle = Double.Parse(arcAngleText.Text);
                    scale = scaleTemp2 / sChordLength;
                    r = sChordLength / (Math.Sin(sAngle / 2 / 180 * Math.PI) * 2);
                    sWidth = Math.PI * r * sAngle / 180;
                    screenWidthText.Text = ((int)(sWidth * 10000) / 10000.0).ToString();
                    radiusText.Text = ((int)(r * 10000) / 10000.0).ToString();
                }
                //已知弧长和弧角度
                else if (arcLengthCheckBox.IsChecked == true && arcAngleCheckBox.IsChecked == true)
                {
                    // Arc length and angle known: r = s·180/(π·angle), then the chord; 9.273 m
                    // over 106.26° gives r = 5 m and an 8 m chord.
                    if (!CheckTextBox(screenWidthText, "请正确输入弧幕弧长！", "投影幕参数错误")) return;
                    if (!CheckTextBox(arcAngleText, "请正确输入弧幕弧角度！", "投影幕参数错误")) return;
                    sWidth = Double.Parse(screenWidthText.Text);
                    sAngle = Double.Parse(arcAngleText.Text);
                    r = sWidth * 180 / Math.PI / sAngle;
                    sChordLength = Math.Sin(sAngle / 2 / 180 * Math.PI) * 2 * r;
                    scale = scaleTemp2 / sChordLength;
                    radiusText.Text = ((int)(r * 10000) / 10000.0).ToString();
                    chordLengthText.Text = ((int)(sChordLength * 10000) / 10000.0).ToString();
                }
                //已知半径和弧角度
                else if (radiusCheckBox.IsChecked == true && arcAngleCheckBox.IsChecked == true)
                {
                    // Radius and angle known: chord and arc length follow directly from them.
                    if (!CheckTextBox(radiusText, "请正确输入弧幕半径！", "投影幕参数错误")) return;
                    if (!CheckTextBox(arcAngleText, "请正确输入弧幕弧角度！", "投影幕参数错误")) return;
                    sAngle = Double.Parse(arcAngleText.Text);
                    r = Double.Parse(radiusText.Text);
                    sChordLength = Math.Sin(sAngle / 2 / 180 * Math.PI) * 2 * r;
                    scale = scaleTemp2 / sChordLength;
                    sWidth = Math.PI * r * sAngle / 180;
                    chordLengthText.Text = ((int)(sChordLength * 10000) / 10000.0).ToString();
                    screenWidthText.Text = ((int)(sWidth * 10000) / 10000.0).ToString();
                }
                //已知弧长和弦长
                else if (arcLengthCheckBox.IsChecked == true && chordLengthCheckBox.IsChecked == true)
                {
                    // Arc length and chord known: there is no closed form for the angle, so it is
                    // searched in tenths of a degree.
                    if (!CheckTextBox(screenWidthText, "请正确输入弧幕弧长！", "投影幕参数错误")) return;
                    if (!CheckTextBox(chordLengthText, "请正确输入弧幕弦长！", "投影幕参数错误")) return;
                    sWidth = Double.Parse(screenWidthText.Text);
                    sChordLength = Double.Parse(chordLengthText.Text);
                    scale = scaleTemp2 / sChordLength;
                    //计算
                    for (int i = 1; i < 1800; i++)
                    {
                        // From s = π·r·θ/180 and c = 2r·sin(θ/2), θ / sin(θ/2) must equal
                        // 360·s/(π·c); for s = 9.273 and c = 8 that target is about 132.8, near θ
                        // = 106.3°. Each step tests θ = i/10 and accepts it only when both sides,
                        // times accuracy, differ by at most 1, i.e. within 0.001.
                        if ((Double)i / 10 / Math.Sin(Math.PI * i / 20 / 180) * accuracy >= ((sWidth * 360 / sChordLength / Math.PI) * accuracy - 1)
            && (Double)i / 10 / Math.Sin(Math.PI * i / 20 / 180) * accuracy <= ((sWidth * 360 / sChordLength / Math.PI) * accuracy + 1))
                        {
                            sAngle = (Double)(i) / 10;
                            r = sChordLength / Math.Sin(sAngle / 2 / 180 * Math.PI) / 2;
                            arcAngleText.Text = ((int)(sAngle * 10000) / 10000.0).ToString();
                            radiusText.Text = ((int)(r * 10000) / 10000.0).ToString();
                            break;  
                        }
                    }
                    // The second pass repeats the search with the tolerance loosened from 1/10000
                    // to 1/10 as the multiplier a falls in steps of 10, which always reaches the
                    // nearest tenth of a degree; it stops at the first match, and overwrites
                    // the first pass's result when it finds one; if neither pass matches, sAngle
                    // and r keep their values from the previous run.
                    Boolean found = false;         
                    for (int a = 10000; a > 0; a=a-10)
                    {

                        if (found)break;
                        for (int i = 1; i <= 1800; i++)
                        {
                            if ((Double)i / 10 / Math.Sin(Math.PI * i / 20 / 180) * a >= ((sWidth * 360 / sChordLength / Math.PI) * a - 1)
                && (Double)i / 10 / Math.Sin(Math.PI * i / 20 / 180) * a <= ((sWidth * 360 / sChordLength / Math.PI) * a + 1))
                            {
                                sAngle = (Double)(i) / 10;
                                r = sChordLength / Math.Sin(sAngle / 2 / 180 * Math.PI) / 2;
                                arcAngleText.Text = ((int)(sAngle * 10000) / 10000.0).ToString();
                                radiusText.Text = ((int)(r * 10000) / 10000.0).ToString();
                                found = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Any other combination of check boxes, including fewer than two, stops the
                    // run here.
                    MessageBox.Show("已知条件不足，无法确定弧幕大小！\n请任选两组参数组合来确定弧幕大小！", "投影幕参数错误");
                    return;
                }

                //计算起点
                Double chordEndAngle = Math.Acos(sChordLength / 2 / r);
                // The chord lies sqrt(r² − (c/2)²) from the centre, which is r·sin(acos(c/2r));
                // for angles up to 180° startY is r minus that, otherwise r plus it, and either
                // way the circle's top ends at canvas y = 0. Chord 8, radius 5: 5 − 3 = 2 m, or
                // 100 pixels at 50 px/m.
                if ((sAngle % 360) > 180)
                {
                    //双影帘顶部起始坐标加上上顶点坐标
                    startY = (r + Math.Sin(chordEndAngle) * r) * scale;
                }
                else
                {
                    startY = (r - Math.Sin(chordEndAngle) * r) * scale;
                }

                //显示起点终点
                Label label = new Label();
                // S and E sit at the chord's ends, startX and startX + chord × scale, on the line
                // startY.
                Label label1 = new Label();
                label.Content = "S";
                label.Margin = new Thickness(startX - 20, startY - 10, 0, 0);
                drawArea.Children.Add(label);
                label.Foreground = new SolidColorBrush(Colors.White);
                label1.Content = "E";
                label1.Margin = new Thickness(startX + sChordLength * scale + 5, startY - 10, 0, 0);
                drawArea.Children.Add(label1);
                label1.Foreground = new SolidColorBrush(Colors.White);


                // Height and projector count are checked only after the shape is solved, so the
                // solved angle, radius and lengths are already written into their boxes even if
                // these checks stop the drawing.
                if (CheckTextBox(screenHeightText, "请输入幕高！", "项目参数错误") && CheckTextBox(projectorNumberText, "请输入投影机数量！", "项目参数错误"))
                {
                    pNum = Double.Parse(projectorNumberText.Text);
                    sHeight = Double.Parse(screenHeightText.Text);

                    //填充5个不同颜色
                    scb = new SolidColorBrush[(int)pNum];
                    for (int i = 0; i < (int)pNum; i++)
                    {
                        scb[i] = new SolidColorBrush();
                        if (i / 5 % 2 < 1)
                            scb[i].Color = Color.FromArgb(255, byte.Parse((255 - (i - i / 5 * 5) * 50).ToString()), 255, 0);
                        else if (i / 5 % 2 >= 1)
                            scb[i].Color = Color.FromArgb(255, 255, byte.Parse((255 - (i - i / 5 * 5) * 50).ToString()), 0);
                    }

                    //计算单个投影机宽度
                    pSingleWidth = (pScreenWidth * sWidth) / ((pNum * (pScreenWidth - intersectSize)) + intersectSize);
                    //计算单个投影机弦长
                    pSingleChordLength = 2 * r * Math.Sin(pSingleWidth / sWidth / 2 * sAngle / 180 * Math.PI);
                    //计算单个投影机宽度比高度比
                    singleScreenHeight = pSingleChordLength / pScreenWidth * pScreenHeight;
                    // pSingleChordLength turns each projector's arc share into an angle share
                    // (share / arc length × sAngle) and then into a chord: with a 9.273 m arc of
                    // 106.26° and three 1920-pixel projectors the share is 3.3925 m, 38.88°, and
                    // the chord 2·5·sin(19.44°) = 3.33 m. The image is fitted on that chord, not
                    // on the arc share.
                    if (singleScreenHeight >= sHeight)
                    {
                        singleScreenWidth = pSingleChordLength;
                    }
                    else
                    {
                        singleScreenWidth = sHeight / pScreenHeight * pScreenWidth;
                        singleScreenHeight = sHeight;
                    }

                    //计算投影机投影尺寸 
                    actualThrowSize = (Math.Sqrt(Math.Pow(pSingleWidth, 2) + Math.Pow(sHeight, 2)) * 1000) / 25.4;
                    // The reported combined size uses the arc share, not the chord, together with
                    // the full screen height.
                    actualThrowSizeLabel.Text = NumberTruncate(actualThrowSize,1) + "英寸";
                    //計算单个投影机投影画面尺寸 
                    singleScreenSize = Math.Sqrt(Math.Pow(singleScreenWidth, 2) + Math.Pow(singleScreenHeight, 2)) / 0.0254;

                    throwSizeLabel.Text = NumberTruncate(singleScreenSize,1) + "英寸";

                    //判断计算投影机到投影平面距离的计算公式 TrowRatio        f
                    if (throwRatioBtn.IsChecked == true)
                    {
                        //TrowRatio
                        if (throwRatioMax <= throwRatioMin)
                        {
                            pToScreenLengthMin = throwRatioMin * 1.1 * singleScreenWidth + projectorTopHeight / 2;
                            pToScreenLengthMax = pToScreenLengthMin;
                            pToScreenLengthBest = pToScreenLengthMin;                 
                        }
                        else
                        {
                            pToScreenLengthMin = throwRatioMin * singleScreenWidth;
                            pToScreenLengthMax = throwRatioMax * singleScreenWidth;
                            pToScreenLengthBest = (throwRatioMin + throwRatioMax) / 2 * singleScreenWidth;
                        }
                    }
                    else
                    {
                        //f
                        if (fBtn.IsChecked == true)
                        {
                            // fMax <= fMin marks a fixed lens, as in the flat branch; the fixed
                            // formula applies the 1.1 factor to the focal length inside it.
                            if (fMax <= fMin)
                            {
                                pToScreenLengthMin = (fMin * 1.1 * singleScreenSize / pCCDSize) / 1000 + projectorTopHeight / 2;
                                pToScreenLengthMax = pToScreenLengthMin;
                                pToScreenLengthBest = pToScreenLengthMin;
                            }
                            else
                            { pToScreenLengthMin = (fMin * singleScreenSize / pCCDSize) / 1000;
                            pToScreenLengthMax = (fMax * singleScreenSize / pCCDSize) / 1000;
                            pToScreenLengthBest = ((fMin + fMax) / 2 * singleScreenSize / pCCDSize) / 1000;
                            }
                        }
                    }
                    //由于是直上直下安装所以要判断min和max，免得倒过来
                    if (pToScreenLengthMax <= pToScreenLengthMin)
                    {
                        // A fixed lens's distance already holds the 1.1 factor and half the body
                        // length, so it is shown as computed, as in the flat branch.
                        dMinLabel.Text = (int)(pToScreenLengthMin * 1000) + "毫米";
                        dMaxLabel.Text = (int)(pToScreenLengthMax * 1000) + "毫米";
                        dBestLabel.Text = (int)(pToScreenLengthBest * 1000) + "毫米";
                    }
                    else
                    {
                        dMinLabel.Text = (int)((pToScreenLengthMin + projectorTopHeight / 2) * 1000) + "毫米";
                        dMaxLabel.Text = (int)((pToScreenLengthMax) * 1000) + "毫米";
                        dBestLabel.Text = (int)((pToScreenLengthBest) * 1000) + "毫米";
                    }

                    // Same reset rule and flag as the flat branch: only the draw button restores
                    // the best distance.
                    isdSliderValueChanged = true;
                    if (sender.Equals(startDrawing))
                    {
                        pToScreenLength = pToScreenLengthBest;
                        dSlider.Value = pToScreenLengthBest;
                    }
                    else
                    {
                        pToScreenLength = dSlider.Value;
                    }

                    //得到操作滑块的边界值
                    if (pToScreenLengthMax <= pToScreenLengthMin)
                    {
                        // Same slider range rule as the flat branch.
                        dSlider.Maximum = pToScreenLengthMax;
                        dSlider.Minimum = pToScreenLengthMin ;
                    }
                    else
                    {
                        dSlider.Maximum = pToScreenLengthMax ;
                        dSlider.Minimum = pToScreenLengthMin +projectorTopHeight/2;
                    }
                    isdSliderValueChanged = false;

                    //计算画面每平方米的亮度
                    screenBrightnessPerSquareMeters = (int)(pLight / (singleScreenWidth * singleScreenHeight));
                    //画面亮度范围，最低400，较低600，中等800，较好1000，较大1000以上
                    if (screenBrightnessPerSquareMeters <= 400)
                    {
                        // Same brightness bands as the flat branch, using the image fitted on the
                        // chord.
                        screenBrightnessLabel.Foreground = Brushes.Red;
                        screenBrightnessLabel.Text = "过低( " + screenBrightnessPerSquareMeters + " LM/m²)";
                    }
                    else if (screenBrightnessPerSquareMeters < 600)
                    {
                        screenBrightnessLabel.Foreground = Brushes.Purple;
                        screenBrightnessLabel.Text = "低( " + screenBrightnessPerSquareMeters + " LM/m²)";
                    }
                    else if (screenBrightnessPerSquareMeters < 800)
                    {
                        screenBrightnessLabel.Foreground = Brushes.White;
                        screenBrightnessLabel.Text = "中( " + screenBrightnessPerSquareMeters + " LM/m²)";
                    }
                    else if (screenBrightnessPerSquareMeters < 1000)
                    {
                        screenBrightnessLabel.Foreground = Brushes.Green;
                        screenBrightnessLabel.Text = "高( " + screenBrightnessPerSquareMeters + " LM/m²)";
                    }
                    else if (screenBrightnessPerSquareMeters >= 1000)
                    {
                        screenBrightnessLabel.Foreground = Brushes.LightGreen;
                        screenBrightnessLabel.Text = "明亮( " + screenBrightnessPerSquareMeters + " LM/m²)";
                    }

                    if (this.Title != "ProjectorCalculator 示例科技www.projector-vendor.example") { this.Close(); return; }

                    //计算指示灯位置************
                    x0 = startX + Math.Cos((180 - sAngle) / 2 / 180 * Math.PI) * r * scale;
                    // Circle centre measured from the chord's left end, at (180 − θ)/2 below the
                    // horizontal: with θ = 106.26° and r = 5 it lies cos 36.87° × 5 = 4 m to the
                    // right (half the chord) and sin 36.87° × 5 = 3 m below.
                    y0 = startY + Math.Sin((180 - sAngle) / 2 / 180 * Math.PI) * r * scale;
                    //计算CAD画的指示灯位置***********
                    cadX0 = Math.Cos((180 - sAngle) / 2 / 180 * Math.PI) * r;
                    // The CAD centre in metres with y negated: (4, −3) for the same screen.
                    cadY0 = -Math.Sin((180 - sAngle) / 2 / 180 * Math.PI) * r;

                    //创建画线数组
                    // 绘图区
                    Double[] sx = new Double[(int)pNum];
                    // Per projector, sx and sy hold the canvas start point of its screen part, and
                    // ex and ey its end point.
                    Double[] sy = new Double[(int)pNum];
                    Double[] ex = new Double[(int)pNum];
                    Double[] ey = new Double[(int)pNum];
                    //端点位置
                    Double[] px = new Double[(int)pNum];
                    Double[] py = new Double[(int)pNum];
                    // Cad绘图区  
                    cadStartX = new Double[(int)pNum];
                    cadStartY = new Double[(int)pNum];
                    cadEndX = new Double[(int)pNum];
                    cadEndY = new Double[(int)pNum];
                    cadXp = new Double[(int)pNum];
                    cadYp = new Double[(int)pNum];
                    cadXpi = new Double[(int)pNum];
                    cadYpi = new Double[(int)pNum];

                    //画DLP到线
                    for (int i = 0; i < (int)pNum; i++)
                    {
                        //计算弧度
                        Double angle = ((pScreenWidth - intersectSize) / pScreenWidth * pSingleWidth / sWidth * sAngle * i);

                        // Direction from the circle's vertical to the middle of projector i's
                        // part: half the screen angle minus the angle to the part's start and half
                        // the part's own angle; 0 for the middle of a single-projector screen,
                        // positive toward the left end.
                        Double tempSinAngleOffsetEnd = Math.Sin((sAngle / 2 - angle - pSingleWidth / sWidth / 2 * sAngle) / 180 * Math.PI);
                        Double tempCosAngleOffsetEnd = Math.Cos((sAngle / 2 - angle - pSingleWidth / sWidth / 2 * sAngle) / 180 * Math.PI);
                        //强行修正
                        px[i] = x0 + tempSinAngleOffsetEnd * (pToScreenLength - Math.Cos(pSingleWidth / sWidth / 2 * sAngle / 180 * Math.PI) * r) * scale;
                        // The projector point lies on the radius through its part's middle,
                        // pToScreenLength away from that part's chord, measured from the centre:
                        // r·cos(half part angle) is the centre-to-chord distance. One projector on
                        // the 8 m / 5 m screen at 2 m gives 2 − 3 = −1, so it sits 1 m above the
                        // centre, straight below the screen's middle.
                        py[i] = y0 + tempCosAngleOffsetEnd * (pToScreenLength - Math.Cos(pSingleWidth / sWidth / 2 * sAngle / 180 * Math.PI) * r) * scale;
                        //左上点坐标
                        Double pxi = x0 + tempSinAngleOffsetEnd * (pToScreenLength + projectorTopHeight / 2 - Math.Cos(pSingleWidth / sWidth / 2 * sAngle / 180 * Math.PI) * r) * scale;
                        //右上点坐标
                        Double pyi = y0 + tempCosAngleOffsetEnd * (pToScreenLength + projectorTopHeight / 2 - Math.Cos(pSingleWidth / sWidth / 2 * sAngle / 180 * Math.PI) * r) * scale;

                        //CAD内部强行修正 画第一条边Cad
                        //最上点坐标
                        cadXp[i] = cadX0 + tempSinAngleOffsetEnd * (pToScreenLength - Math.Cos(pSingleWidth / sWidth / 2 * sAngle / 180 * Math.PI) * r);
                        // cadYp adds −cadY0, so these CAD points keep the canvas's y-down sense;
                        // DrawingLine and MarkDrawingLine negate y when writing them.
                        cadYp[i] = -cadY0 + tempCosAngleOffsetEnd * (pToScreenLength - Math.Cos(pSingleWidth / sWidth / 2 * sAngle / 180 * Math.PI) * r);
                        //左上边界坐标
                        Double pxiCAD = cadX0 + tempSinAngleOffsetEnd * (pToScreenLength + projectorTopHeight / 2 - Math.Cos(pSingleWidth / sWidth / 2 * sAngle / 180 * Math.PI) * r);
                        Double pyiCAD = -cadY0 + tempCosAngleOffsetEnd * (pToScreenLength + projectorTopHeight / 2 - Math.Cos(pSingleWidth / sWidth / 2 * sAngle / 180 * Math.PI) * r);
                        //把坐标装进数组中
                        cadXpi[i] = pxiCAD;
                        // The same point pushed half a body length further back, where the install
                        // view's lines end.
                        cadYpi[i] = pyiCAD;

                        // startArcLength is the arc length from S to the start of part i, and
                        // startHalfAngle half the angle that arc subtends; i = 1 on the 9.273 m screen
                        // with three projectors gives 2.940 m and 16.85°.
                        Double startArcLength = i * pSingleWidth * (1 - intersectSize / pScreenWidth);
                        Double startHalfAngle = startArcLength / 2 / sWidth * sAngle;

                        // A chord from S to a point whose half-angle is φ has length 2r·sin φ and
                        // leaves the screen's chord at θ/2 − φ, which splits it into x (startOffsetX)
                        // and upward y (startOffsetY): 2.336 m and 1.715 m in the example, and i = 0
                        // gives S itself.
                        Double startOffsetX = Math.Cos((sAngle / 2 - startHalfAngle) / 180 * Math.PI) * 2 * Math.Sin(startHalfAngle / 180 * Math.PI) * r;
                        Double startOffsetY = Math.Sin((sAngle / 2 - startHalfAngle) / 180 * Math.PI) * 2 * Math.Sin(startHalfAngle / 180 * Math.PI) * r;

                        //CAD内部强行修正 画第一条边CAD
                        sx[i] = startX + startOffsetX * scale;
                        // Canvas y goes up by subtracting; the CAD copy stores −startOffsetY, and
                        // DrawingLine's negation turns it positive again.
                        sy[i] = startY - startOffsetY * scale;



                        cadStartX[i] = startOffsetX;
                        cadStartY[i] = -startOffsetY;

                        //画出卡片机到屏幕的线
                        if (showInstallInfoCheckBox.IsChecked == true)
                        {
                            // Install view: lines from both chord ends S and E to the body point,
                            // each dimensioned; the normal view draws the cone edge to the part's
                            // start instead.
                            DrawingLine(new Point(startX, startY), new Point(pxi, pyi),new Point(0,0),new Point(cadXpi[i],cadYpi[i]), scb[i], false);
                            //标记线
                            MarkDrawingLine(new Point(startX, startY), new Point(pxi, pyi), new Point(0, 0), new Point(cadXpi[i], cadYpi[i]), scb[i]);

                            DrawingLine(new Point(startX + sChordLength * scale, startY), new Point(pxi, pyi), new Point(sChordLength, 0), new Point(cadXpi[i], cadYpi[i]), scb[i], false);
                            //标记线
                            MarkDrawingLine(new Point(startX + sChordLength * scale, startY), new Point(pxi, pyi), new Point(sChordLength, 0), new Point(cadXpi[i], cadYpi[i]), scb[i]);
                        }
                        else
                        {
                            //画出投影范围
                            DrawingLine(new Point(px[i], py[i]), new Point(sx[i], sy[i]), new Point(cadXp[i], cadYp[i]), new Point(cadStartX[i], cadStartY[i]), scb[i], false);
                        }


                        //画出终点
                        Double endArcLength = pSingleWidth * (i + 1) - intersectSize / pScreenWidth * pSingleWidth * i;
                        // endArcLength is the arc length to the end of part i (its start plus one
                        // share) and endHalfAngle half its angle; i = 0 with one projector covers
                        // the whole arc, giving endOffsetX = chord and endOffsetY = 0, which is
                        // point E.
                        Double endHalfAngle = endArcLength / 2 / sWidth * sAngle;

                        Double endOffsetX = Math.Cos((sAngle / 2 - endHalfAngle) / 180 * Math.PI) * 2 * Math.Sin(endHalfAngle / 180 * Math.PI) * r;
                        Double endOffsetY = Math.Sin((sAngle / 2 - endHalfAngle) / 180 * Math.PI) * 2 * Math.Sin(endHalfAngle / 180 * Math.PI) * r;

                        ex[i] = startX + endOffsetX * scale;
                        ey[i] = startY - endOffsetY * scale;
                        cadEndX[i] = endOffsetX;
                        cadEndY[i] = -endOffsetY;

                        // In the normal view the second cone edge goes to the part's end; the
                        // install view drew its lines above.
                        if (showInstallInfoCheckBox.IsChecked == false)
                        {
                            DrawingLine(new Point(px[i], py[i]), new Point(ex[i], ey[i]), new Point(cadXp[i], cadYp[i]), new Point(cadEndX[i], cadEndY[i]), scb[i], false);
                        }

                        //标记投影机
                        MarkProjector(new Point((Math.Abs((ex[i] + sx[i]) / 2)), (Math.Abs((sy[i] + ey[i]) / 2))), new Point(px[i], py[i]), new Point((Math.Abs((cadEndX[i] + cadStartX[i]) / 2)), -(Math.Abs((cadEndY[i] + cadStartY[i]) / 2))), new Point(cadXp[i], cadYp[i]));

                        //标记高度
                        if (i == (int)pNum / 2)
                        {
                            // The middle projector, index (int)pNum / 2, also gets a green chord
                            // across its part and a green dimension to it from a point half a part
                            // chord along from the part's start.
                            if (showInstallInfoCheckBox.IsChecked == false)
                            {
                                DrawingLine(new Point(sx[i], sy[i]), new Point(ex[i], ey[i]), new Point(cadStartX[i], cadStartY[i]), new Point(cadEndX[i], cadEndY[i]), Brushes.Green, false);
                                //计算投影机到屏幕中心的角度
                                //计算Sin值,求画出标记线的点
                                Double partAngle = sAngle / 2 - (((pScreenWidth - intersectSize) / pScreenWidth * pSingleWidth / sWidth * sAngle) * i) - pSingleWidth / sWidth * sAngle / 2;
                                // partAngle is the same direction angle used for the projector
                                // point; the part's start is moved by half of pSingleChordLength
                                // at that angle, in canvas pixels here and in metres for the CAD
                                // copy below.
                                Double markX = sx[i] + Math.Cos(partAngle / 180 * Math.PI) * pSingleChordLength / 2 * scale;
                                Double markY = sy[i] + Math.Sin(Math.Abs(partAngle / 180 * Math.PI)) * pSingleChordLength / 2 * scale;
                                //CAD画图部分x值
                                Double cadMarkX = cadStartX[i] + Math.Cos(partAngle / 180 * Math.PI) * (pSingleChordLength / 2);
                                //CAD画图部分y值
                                Double cadMarkY = cadStartY[i] + Math.Sin(Math.Abs(partAngle / 180 * Math.PI)) * (pSingleChordLength / 2);
                                //标记线
                                MarkDrawingLine(new Point(markX, markY), new Point(px[i], py[i]), new Point(cadMarkX, cadMarkY), new Point(cadXp[i], cadYp[i]), Brushes.Green);
                                //高度显示,先求出圆心
                                Double oneThirdX = x0 - Math.Sin(partAngle / 180 * Math.PI) * (Math.Sqrt(Math.Pow(r, 2) - Math.Pow(pSingleChordLength / 2, 2)) - pToScreenLength * 1 / 3) * scale;
                                Double oneThirdY = y0 - Math.Cos(partAngle / 180 * Math.PI) * (Math.Sqrt(Math.Pow(r, 2) - Math.Pow(pSingleChordLength / 2, 2)) - pToScreenLength * 1 / 3) * scale;

                                Double twoThirdsX = x0 - Math.Sin(partAngle / 180 * Math.PI) * (Math.Sqrt(Math.Pow(r, 2) - Math.Pow(pSingleChordLength / 2, 2)) - pToScreenLength * 2 / 3) * scale;
                                Double twoThirdsY = y0 - Math.Cos(partAngle / 180 * Math.PI) * (Math.Sqrt(Math.Pow(r, 2) - Math.Pow(pSingleChordLength / 2, 2)) - pToScreenLength * 2 / 3) * scale;

                                Label heightLabel = new Label();
                                heightLabel.Content = pToScreenLength * 1000;
                                heightLabel.Foreground = new SolidColorBrush(Colors.Green);
                                heightLabel.Margin = new Thickness(twoThirdsX - 20, twoThirdsY, oneThirdX, oneThirdY);
                                RotateTransform rt = new RotateTransform();
                                rt.Angle = -90 - partAngle;
                                heightLabel.RenderTransform = rt;
                            }
                        }

                    }


                    // The screen arc is drawn after the loop, from S to E with radius r in pixels,
                    // which also appends it to the script.
                    DrawingArc(new Point(startX + sChordLength * scale, startY), new Point(startX, startY), new Size(r * scale, r * scale), 0);

                    //比较空位的宽松程度，是重合、紧密、正常还是宽松
                    if ((int)pNum <= 1)
                    {
                        // Same spacing rule as the flat branch, but px and py here are the
                        // projector points themselves, not the body middles.
                        projectorSpaceLabel.Foreground = Brushes.LightGreen;
                        projectorSpaceLabel.Text = "宽松";
                    }
                    else if (Math.Sqrt(Math.Pow(Math.Abs(px[0] - px[1]), 2) + Math.Pow(Math.Abs(py[0] - py[1]), 2)) <= (Math.Sqrt(Math.Pow(projectorTopWidth, 2) + Math.Pow(projectorTopWidth, 2)) * scale))
                    {
                        projectorSpaceLabel.Foreground = Brushes.Red;
                        projectorSpaceLabel.Text = "重合";
                    }
                    else if (Math.Sqrt(Math.Pow(Math.Abs(px[0] - px[1]), 2) + Math.Pow(Math.Abs(py[0] - py[1]), 2)) <= (Math.Sqrt(Math.Pow(projectorTopWidth, 2) + Math.Pow(projectorTopWidth, 2)) * 2 * scale))
                    {
                        projectorSpaceLabel.Foreground = Brushes.Purple;
                        projectorSpaceLabel.Text = "紧密";
                    }
                    else if (Math.Sqrt(Math.Pow(Math.Abs(px[0] - px[1]), 2) + Math.Pow(Math.Abs(py[0] - py[1]), 2)) <= (Math.Sqrt(Math.Pow(projectorTopWidth, 2) + Math.Pow(projectorTopWidth, 2)) * 3 * scale))
                    {
                        projectorSpaceLabel.Foreground = Brushes.White;
                        projectorSpaceLabel.Text = "正常";
                    }
                    else if (Math.Sqrt(Math.Pow(Math.Abs(px[0] - px[1]), 2) + Math.Pow(Math.Abs(py[0] - py[1]), 2)) > (Math.Sqrt(Math.Pow(projectorTopWidth, 2) + Math.Pow(projectorTopWidth, 2)) * 3 * scale))
                    {
                        projectorSpaceLabel.Foreground = Brushes.LightGreen;
                        projectorSpaceLabel.Text = "宽松";
                    }
                }

            }

            //没有选择平幕弧幕
            else
            {
                MessageBox.Show("投影幕参数未设置，请设置投影幕参数！", "投影幕参数错误");
            }

            // The results grid is shown after every run; the ratio label shows millimetres per
            // pixel, e.g. 1000 / 40 px/m = 25.
            showInfoGrid.Visibility = Visibility.Visible;
            //滑动条标记获得的真实投影尺寸
            ratioSliderLabel.Text = ((1/scale)*1000).ToString();

            //输出最佳分辨率比例
            bestWidthResolution = (int)(pNum * (pScreenWidth - intersectSize) + intersectSize);
            // Three 1920-pixel projectors give 3 × 1664 + 256 = 5248 pixels, and a 10 × 2 m screen
            // makes the height 2/10 × 5248 = 1049; both are truncated.
            bestHeightResolution = (int)(sHeight / sWidth * bestWidthResolution);
            bestVideoResolutionLabel.Text = bestWidthResolution + "×" + bestHeightResolution;

            //闭合CAD文本
            myFs1 = new FileStream(cadPath, FileMode.Append);
            // The script ends with a zoom centred on half the screen width and half the drawn
            // distance (negated for the y-up script), followed by twice the screen width, all in
            // millimetres.
            StreamWriter mysw1 = new StreamWriter(myFs1);
            mysw1.Write("zoom\r\nc\r\n" +
                        ((sWidth * 1000) / 2) + "," +( - pToScreenLength * 1000) / 2  + "\r\n" +
                        (sWidth * 2 * 1000) + "\r\n");
            mysw1.Flush();
            mysw1.Close();
            myFs1.Close();
        }

        /***************平幕按钮选择后触发事件*********************/
        private void OnFlatRadioBtnChecked(object sender, RoutedEventArgs e)
        {

            // Shows the width, height and count fields that the flat checks read.
            screenWidthLabel.Visibility = Visibility.Visible;
            screenWidthText.Visibility = Visibility.Visible;
            screenWidthUnitLabel.Visibility = Visibility.Visible;
            screenHeightLabel.Visibility = Visibility.Visible;
            screenHeightText.Visibility = Visibility.Visible;
            screenHeightUnitLabel.Visibility = Visibility.Visible;
            projectorNumberText.Visibility = Visibility.Visible;
            projectorNumberLabel.Visibility = Visibility.Visible;
            projectorNumberUnitLabel.Visibility = Visibility.Visible;

            if (this.Title != "ProjectorCalculator 示例科技www.projector-vendor.example") { this.Close(); return; }
            // isArcChose only becomes true once the curved button has been chosen, so this shift
            // back by 30 and 100 pixels only undoes the curved layout; a first flat choice leaves
            // the XAML positions alone.
            if (isArcChose == true)
            {
                screenWidthLabel.Text = "幕宽:";
                screenWidthLabel.Margin = new Thickness(screenWidthLabel.Margin.Left, screenWidthLabel.Margin.Top - 30, screenWidthLabel.Margin.Right, screenWidthLabel.Margin.Bottom);
                screenWidthText.Margin = new Thickness(screenWidthText.Margin.Left, screenWidthText.Margin.Top - 30, screenWidthText.Margin.Right, screenWidthText.Margin.Bottom);
                screenWidthUnitLabel.Margin = new Thickness(screenWidthUnitLabel.Margin.Left, screenWidthUnitLabel.Margin.Top - 30, screenWidthUnitLabel.Margin.Right, screenWidthUnitLabel.Margin.Bottom);

                screenHeightLabel.Visibility = Visibility.Visible;
                screenHeightText.Visibility = Visibility.Visible;
                screenHeightUnitLabel.Visibility = Visibility.Visible;

                screenHeightLabel.Margin = new Thickness(screenHeightLabel.Margin.Left, screenHeightLabel.Margin.Top - 100, screenHeightLabel.Margin.Right, screenHeightLabel.Margin.Bottom);
                screenHeightText.Margin = new Thickness(screenHeightText.Margin.Left, screenHeightText.Margin.Top - 100, screenHeightText.Margin.Right, screenHeightText.Margin.Bottom);
                screenHeightUnitLabel.Margin = new Thickness(screenHeightUnitLabel.Margin.Left, screenHeightUnitLabel.Margin.Top - 100, screenHeightUnitLabel.Margin.Right, screenHeightUnitLabel.Margin.Bottom);

            }


            // Makes the width box editable again even if the arc-length box was unchecked, and
            // swaps any placeholder for the flat prompt; real numbers are kept.
            screenWidthText.IsReadOnly = false;
            screenWidthText.IsHitTestVisible = true;
            if (screenWidthText.Text.Contains("请输入") || screenWidthText.Text.Contains("未勾选"))
            {
                screenWidthText.Text = "请输入幕宽";
            }
            // Hides every curved-only check box and field; their texts stay in the boxes.
            arcLengthCheckBox.Visibility = Visibility.Hidden;
            chordLengthCheckBox.Visibility = Visibility.Hidden;
            arcAngleCheckBox.Visibility = Visibility.Hidden;
            radiusCheckBox.Visibility = Visibility.Hidden;
            chordLengthLabel.Visibility = Visibility.Hidden;
            chordLengthText.Visibility = Visibility.Hidden;
            chordLengthUnitLabel.Visibility = Visibility.Hidden;
            arcAngleLabel.Visibility = Visibility.Hidden;
            arcAngleText.Visibility = Visibility.Hidden;
            arcAngleUnitLabel.Visibility = Visibility.Hidden;
            radiusLabel.Visibility = Visibility.Hidden;
            radiusText.Visibility = Visibility.Hidden;
            radiusUnitLabel.Visibility = Visibility.Hidden;

        }
        /***************弧幕按钮选择后触发事件*********************/
        private void OnArcRadioBtnChecked(object sender, RoutedEventArgs e)
        {
            //初始赋值
            isArcChose = true;

            // Each time the curved button is checked, the width, height and count rows are pushed
            // down to make room for the chord, angle and radius rows; the flat handler reverses
            // the same offsets.
            projectorNumberText.Visibility = Visibility.Visible;
            projectorNumberLabel.Visibility = Visibility.Visible;
            projectorNumberUnitLabel.Visibility = Visibility.Visible;

            //复原控件
            arcLengthCheckBox.Visibility = Visibility.Visible;
            chordLengthCheckBox.Visibility = Visibility.Visible;
            arcAngleCheckBox.Visibility = Visibility.Visible;
            radiusCheckBox.Visibility = Visibility.Visible;
            screenWidthLabel.Visibility = Visibility.Visible;
            screenWidthText.Visibility = Visibility.Visible;
            screenWidthUnitLabel.Visibility = Visibility.Visible;
            screenHeightLabel.Visibility = Visibility.Visible;
            screenHeightText.Visibility = Visibility.Visible;
            screenHeightUnitLabel.Visibility = Visibility.Visible;
            chordLengthLabel.Visibility = Visibility.Visible;
            chordLengthText.Visibility = Visibility.Visible;
            chordLengthUnitLabel.Visibility = Visibility.Visible;
            arcAngleLabel.Visibility = Visibility.Visible;
            arcAngleText.Visibility = Visibility.Visible;
            arcAngleUnitLabel.Visibility = Visibility.Visible;
            radiusLabel.Visibility = Visibility.Visible;
            radiusText.Visibility = Visibility.Visible;
            radiusUnitLabel.Visibility = Visibility.Visible;

            //放大窗口为弧幕选择作准备
            screenWidthLabel.Text = "弧长:";
            // In curved mode the width box holds the arc length.
            screenWidthLabel.Margin = new Thickness(screenWidthLabel.Margin.Left, screenWidthLabel.Margin.Top + 30, screenWidthLabel.Margin.Right, screenWidthLabel.Margin.Bottom);
            screenWidthText.Margin = new Thickness(screenWidthText.Margin.Left, screenWidthText.Margin.Top + 30, screenWidthText.Margin.Right, screenWidthText.Margin.Bottom);
            screenWidthUnitLabel.Margin = new Thickness(screenWidthUnitLabel.Margin.Left, screenWidthUnitLabel.Margin.Top + 30, screenWidthUnitLabel.Margin.Right, screenWidthUnitLabel.Margin.Bottom);

            screenHeightLabel.Margin = new Thickness(screenHeightLabel.Margin.Left, screenHeightLabel.Margin.Top + 100, screenHeightLabel.Margin.Right, screenHeightLabel.Margin.Bottom);
            screenHeightText.Margin = new Thickness(screenHeightText.Margin.Left, screenHeightText.Margin.Top + 100, screenHeightText.Margin.Right, screenHeightText.Margin.Bottom);
            screenHeightUnitLabel.Margin = new Thickness(screenHeightUnitLabel.Margin.Left, screenHeightUnitLabel.Margin.Top + 100, screenHeightUnitLabel.Margin.Right, screenHeightUnitLabel.Margin.Bottom);

            // The count row is placed 22 pixels below the height row's new position.
            projectorNumberLabel.Margin = new Thickness(screenHeightLabel.Margin.Left, screenHeightLabel.Margin.Top + 20 + 2, screenHeightLabel.Margin.Right, screenHeightLabel.Margin.Bottom);
            projectorNumberText.Margin = new Thickness(screenHeightText.Margin.Left, screenHeightText.Margin.Top + 20 + 2, screenHeightText.Margin.Right, screenHeightText.Margin.Bottom);
            projectorNumberUnitLabel.Margin = new Thickness(screenHeightUnitLabel.Margin.Left, screenHeightUnitLabel.Margin.Top + 20 + 2, screenHeightUnitLabel.Margin.Right, screenHeightUnitLabel.Margin.Bottom);

            //默认选择
            if (arcLengthCheckBox.IsChecked == false) screenWidthText.Text = "未勾选";
            // Fields whose check box is unchecked get the 未勾选 placeholder, which CheckTextBox
            // rejects.
            if (chordLengthCheckBox.IsChecked == false) chordLengthText.Text = "未勾选";
            if (arcAngleCheckBox.IsChecked == false) arcAngleText.Text = "未勾选";
            if (radiusCheckBox.IsChecked == false) radiusText.Text = "未勾选";

        }
        /***************各选择按钮选择后触发事件*********************/
        private void arcLengthCheckBoxChecked(object sender, RoutedEventArgs e)
        {
            // Check box handlers: checking makes a field editable with a 请输入 prompt that the
            // number filter clears on the first keystroke; unchecking locks it and sets 未勾选. The
            // drawing code picks its formula from which two boxes are checked, and CheckTextBox
            // rejects both placeholders.
            screenWidthText.IsReadOnly = false;
            screenWidthText.IsHitTestVisible = true;
            screenWidthText.Text = "请输入弧长";
        }
        private void arcLengthCheckBoxUnchecked(object sender, RoutedEventArgs e)
        {
            screenWidthText.IsReadOnly = true;
            screenWidthText.IsHitTestVisible = false;
            screenWidthText.Text = "未勾选";
        }
        private void chordLengthCheckBoxChecked(object sender, RoutedEventArgs e)
        {
            chordLengthText.IsReadOnly = false;
            chordLengthText.IsHitTestVisible = true;
            chordLengthText.Text = "请输入弦长";
        }
        private void chordLengthCheckBoxUnchecked(object sender, RoutedEventArgs e)
        {
            chordLengthText.IsReadOnly = true;
            chordLengthText.IsHitTestVisible = false;
            chordLengthText.Text = "未勾选";
        }
        private void arcAngleCheckBoxChecked(object sender, RoutedEventArgs e)
        {
            arcAngleText.IsReadOnly = false;
            arcAngleText.IsHitTestVisible = true;
            arcAngleText.Text = "请输入弧角度";
        }
        private void arcAngleCheckBoxUnchecked(object sender, RoutedEventArgs e)
        {
            arcAngleText.IsReadOnly = true;
            arcAngleText.IsHitTestVisible = false;
            arcAngleText.Text = "未勾选";
        }
        private void radiusCheckBoxChecked(object sender, RoutedEventArgs e)
        {

            radiusText.IsReadOnly = false;
            radiusText.IsHitTestVisible = true;
            radiusText.Text = "请输入半径";
        }
        private void radiusCheckBoxUnchecked(object sender, RoutedEventArgs e)
        {
            radiusText.IsReadOnly = true;
            radiusText.IsHitTestVisible = false;
            radiusText.Text = "未勾选";
        }

        /**************投影机下拉框索引触发过程中事件********************/
        private void OnProjectorTypeComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Finds the picked projector's element, copies its numbers into the fields the drawing
            // reads, and refills the resolution list from its children.
            XmlNodeList nodeList = xmlDoc.SelectSingleNode("投影方案设计").ChildNodes;
            foreach (XmlNode xn in nodeList)
            {
                XmlElement xmlElt = (XmlElement)xn;

                if (xmlElt.Name == "投影机")
                {
                    // The list is cleared before matching, so a selection with no matching element
                    // leaves it empty.
                    resolutionComboBox.Items.Clear();
                    XmlNodeList tempNodeList = xmlElt.ChildNodes;
                    foreach (XmlNode temp in tempNodeList)
                    {
                        XmlElement tempElt = (XmlElement)temp;
                        // Matches on the same name-plus-型号 text used when filling the list;
                        // SelectedItem is null while the list is being cleared.
                        if (projectorTypeComboBox.SelectedItem != null && (tempElt.Name + " " + tempElt.GetAttribute("型号")) == projectorTypeComboBox.SelectedItem.ToString())
                        {

                            // 宽 and 长 are divided by 1000 into metres; 长 becomes
                            // projectorTopHeight, half of which is added to throw distances.
                            projectorTopWidth = Double.Parse(tempElt.GetAttribute("宽")) / 1000;
                            projectorTopHeight = Double.Parse(tempElt.GetAttribute("长")) / 1000;

                            pCCDText.Text = tempElt.GetAttribute("CCD尺寸");
                            // CCD size and brightness are shown in the read-only boxes and parsed
                            // from the same text; a missing attribute comes back as an empty
                            // string, on which Double.Parse throws.
                            pCCDSize = Double.Parse(pCCDText.Text);
                            pLightText.Text = tempElt.GetAttribute("亮度");
                            pLight = Double.Parse(pLightText.Text);


                            //分辨率初始化
                            XmlNodeList resolutionNodeList = tempElt.ChildNodes;
                            // Each child element is one resolution: its name and inner text go to
                            // reso.formatResolution, and the resolution handler later reads the
                            // resulting entry back.
                            foreach (XmlNode rNode in resolutionNodeList)
                            {
                                XmlElement temp1Elt = (XmlElement)rNode;
                                resolutionComboBox.Items.Add(reso.formatResolution(temp1Elt.Name, temp1Elt.InnerText));
                            }
                            // Needs at least one resolution child, since GetItemAt(0) fails on an
                            // empty list. Setting the index raises the resolution handler, which
                            // sets pScreenWidth and pScreenHeight; the next line then selects the
                            // 默认镜头型号 lens when a list entry has exactly that text.
                            resolutionComboBox.Text = resolutionComboBox.Items.GetItemAt(0).ToString();
                            resolutionComboBox.SelectedIndex = 0;


                            //自动刷新镜头类型
                            lensTypeComboBox.SelectedItem = tempElt.GetAttribute("默认镜头型号");

                        }
                    }
                    if (this.Title != "ProjectorCalculator 示例科技www.projector-vendor.example") this.Close();
                    break;
                }
            }




        }


        /**************创建投影机菜单按键触发事件********************/
        private void OnCreateProjectorDataBaseButtonClick(object sender, RoutedEventArgs e)
        {
 
            // Opens the projector and lens editor modally on the same XmlDocument instance; both
            // lists are rebuilt from that document once it closes.
            ProjectorWindow pw = new ProjectorWindow(xmlDoc);
            pw.ShowDialog();

            //刷新投影机下拉框
            projectorTypeComboBox.Items.Clear();
            // Clearing both lists also clears their selections, so a projector and lens must be
            // picked again after editing.
            lensTypeComboBox.Items.Clear();
            XmlNodeList nodeList = xmlDoc.SelectSingleNode("投影方案设计").ChildNodes;
            foreach (XmlNode xn in nodeList)
            {
                XmlElement xmlElt = (XmlElement)xn;
                if (xmlElt.Name == "投影机")
                {
                    if (this.Title != "ProjectorCalculator 示例科技www.projector-vendor.example") { this.Close(); return; }
                    XmlNodeList tempNodeList = xmlElt.ChildNodes;
                    if (tempNodeList.Count == 0)
                    {
                        continue;
                    }
                    foreach (XmlNode temp in tempNodeList)
                    {
                        XmlElement tempElt = (XmlElement)temp;
                        projectorTypeComboBox.Items.Add(tempElt.Name + " " + tempElt.GetAttribute("型号"));
                    }
                }
                if (xmlElt.Name == "镜头")
                {
                    if (this.Title != "ProjectorCalculator 示例科技www.projector-vendor.example") { this.Close(); return; }
                    XmlNodeList tempNodeList = xmlElt.ChildNodes;
                    if (tempNodeList.Count != 0)
                    {
                        foreach (XmlNode temp in tempNodeList)
                        {
                            XmlElement tempElt = (XmlElement)temp;
                            lensTypeComboBox.Items.Add(tempElt.Name + " " + tempElt.GetAttribute("型号"));
                        }
                    }
                }
            }
        }
        /**************镜头下拉框索引触发过程中事件********************/
        private void OnLensTypeComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Copies the picked lens's range into the fields and picks the matching radio button
            // from its 已知数据 attribute.
            XmlNodeList nodeList = xmlDoc.SelectSingleNode("投影方案设计").ChildNodes;
            foreach (XmlNode xn in nodeList)
            {
                XmlElement xmlElt = (XmlElement)xn;
                if (xmlElt.Name == "镜头")
                {
                    XmlNodeList tempNodeList = xmlElt.ChildNodes;
                    foreach (XmlNode temp in tempNodeList)
                    {
                        XmlElement tempElt = (XmlElement)temp;
                        if (lensTypeComboBox.SelectedItem != null && (tempElt.Name + " " + tempElt.GetAttribute("型号")) == lensTypeComboBox.SelectedItem.ToString())
                        {
                            if (this.Title != "ProjectorCalculator 示例科技www.projector-vendor.example") { this.Close(); return; }
                            String tempString = tempElt.GetAttribute("已知数据");
                            // 焦距 reads only the focal range and disables throw ratio, 投射比 does the
                            // reverse, and any other value reads both and defaults to focal
                            // length. Checking a radio button runs its Checked handler, which
                            // swaps the visible range fields.
                            if (tempString == "焦距")
                            {
                                fBtn.IsEnabled = true;
                                fBtn.IsChecked = true;
                                lensfMinText.Text = tempElt.GetAttribute("焦距最小值");
                                fMin = Double.Parse(lensfMinText.Text);
                                lensfMaxText.Text = tempElt.GetAttribute("焦距最大值");
                                fMax = Double.Parse(lensfMaxText.Text);
                                throwRatioBtn.IsEnabled = false;

                            }
                            else if (tempString == "投射比")
                            {
                                throwRatioBtn.IsEnabled = true;
                                throwRatioBtn.IsChecked = true;
                                throwRatioMinText.Text = tempElt.GetAttribute("投射比最小值");
                                throwRatioMin = Double.Parse(throwRatioMinText.Text);
                                throwRatioMaxText.Text = tempElt.GetAttribute("投射比最大值");
                                throwRatioMax = Double.Parse(throwRatioMaxText.Text);
                                fBtn.IsEnabled = false;
                            }
                            else
                            {
                                throwRatioBtn.IsEnabled = true;
                                fBtn.IsEnabled = true;
                                fBtn.IsChecked = true;
                                lensfMinText.Text = tempElt.GetAttribute("焦距最小值");
                                fMin = Double.Parse(lensfMinText.Text);
                                lensfMaxText.Text = tempElt.GetAttribute("焦距最大值");
                                fMax = Double.Parse(lensfMaxText.Text);
                                throwRatioMinText.Text = tempElt.GetAttribute("投射比最小值");
                                throwRatioMin = Double.Parse(throwRatioMinText.Text);
                                throwRatioMaxText.Text = tempElt.GetAttribute("投射比最大值");
                                throwRatioMax = Double.Parse(throwRatioMaxText.Text);

                            }
                        }
                    }
                    // Only the 镜头 section is searched.
                    break;
                }
            }
        }
        /**************投射比触发过程中事件********************/
        //进行投影机到投影幕距离的量化
        private void OnThrowRatioBtnChecked(object sender, RoutedEventArgs e)
        {
            //隐藏焦距范围
            this.lensfMinLabel.Visibility = System.Windows.Visibility.Hidden;
            // Shows only the throw-ratio rows; which formula the drawing uses follows the radio
            // button's state, not these visibilities.
            this.lensfMinText.Visibility = System.Windows.Visibility.Hidden;
            this.lensfMinUnitLabel.Visibility = System.Windows.Visibility.Hidden;
            this.lensfMaxLabel.Visibility = System.Windows.Visibility.Hidden;
            this.lensfMaxText.Visibility = System.Windows.Visibility.Hidden;
            this.lensfMaxUnitLabel.Visibility = System.Windows.Visibility.Hidden;
            this.lensArgsLabel.Visibility = System.Windows.Visibility.Visible;
            lensArgsLabel.Text = "镜头投射比";

            //显示投射比
            this.throwRatioMinLabel.Visibility = System.Windows.Visibility.Visible;
            this.throwRatioMaxLabel.Visibility = System.Windows.Visibility.Visible;
            this.throwRatioMinText.Visibility = System.Windows.Visibility.Visible;
            this.throwRatioMaxText.Visibility = System.Windows.Visibility.Visible;
            this.throwRatioMinUnitLabel.Visibility = System.Windows.Visibility.Visible;
            this.throwRatioMaxUnitLabel.Visibility = System.Windows.Visibility.Visible;



        }
        /**************焦距触发过程中事件********************/
        //进行投影机到投影幕距离的量化
        private void OnfBtnChecked(object sender, RoutedEventArgs e)
        {
            //隐藏投射比
            this.throwRatioMinLabel.Visibility = System.Windows.Visibility.Hidden;
            this.throwRatioMaxLabel.Visibility = System.Windows.Visibility.Hidden;
            this.throwRatioMinText.Visibility = System.Windows.Visibility.Hidden;
            this.throwRatioMaxText.Visibility = System.Windows.Visibility.Hidden;
            this.throwRatioMinUnitLabel.Visibility = System.Windows.Visibility.Hidden;
            this.throwRatioMaxUnitLabel.Visibility = System.Windows.Visibility.Hidden;
            this.lensArgsLabel.Visibility = System.Windows.Visibility.Visible;
            lensArgsLabel.Text = "镜头焦距范围(f值)";
            //显示焦距范围
            this.lensfMinLabel.Visibility = System.Windows.Visibility.Visible;
            this.lensfMinText.Visibility = System.Windows.Visibility.Visible;
            this.lensfMinUnitLabel.Visibility = System.Windows.Visibility.Visible;
            this.lensfMaxLabel.Visibility = System.Windows.Visibility.Visible;
            this.lensfMaxText.Visibility = System.Windows.Visibility.Visible;
            this.lensfMaxUnitLabel.Visibility = System.Windows.Visibility.Visible;
        }
        /**************投影机分辨率下拉框索引触发过程中事件********************/

        private void OnResolutionComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the list raises this handler with no selection, so it returns before
            // parsing.
            if (resolutionComboBox.Text == "" || resolutionComboBox.SelectedIndex < 0) return;
            // Width and height in pixels come from the formatted entry through Resolution; they
            // feed the overlap, aspect-ratio and best-resolution sums.
            pScreenWidth = Double.Parse(reso.getFormatedResolutionWidth(resolutionComboBox.Items.GetItemAt(resolutionComboBox.SelectedIndex).ToString()));
            pScreenHeight = Double.Parse(reso.getFormatedResolutionHeight(resolutionComboBox.Items.GetItemAt(resolutionComboBox.SelectedIndex).ToString()));

        }
        /**************保存方案触发过程中事件********************/
        private void OnSaveProjectButtonClick(object sender, RoutedEventArgs e)
        {
            // Saving needs the same selections as drawing plus a project name.
            if (!CheckComboBox(projectorTypeComboBox, "未选择投影机，无法保存方案！请选择投影机型号。", "保存方案出错")) return;
            if (!CheckComboBox(resolutionComboBox, "未选择投影机分辨率，无法保存方案！请选择投影机分辨率。", "保存方案出错")) return;
            if (!CheckComboBox(lensTypeComboBox, "未选择镜头，无法保存方案！请选择镜头型号。", "保存方案出错")) return;
            if (!CheckComboBox(projectComboBox, "未输入方案名称，无法保存方案！请输入方案名。", "保存方案出错")) return;

            if (this.Title != "ProjectorCalculator 示例科技www.projector-vendor.example") { this.Close(); return; }


            if (flatRadioBtn.IsChecked != true)
            {
                if (arcRadioBtn.IsChecked!= true)
                {
                    MessageBox.Show("未选择幕类型，无法保存方案！请选择幕类型。", "保存方案出错");
                    return;
                }
            }

            if (flatRadioBtn.IsChecked == true)
            {
                if (!CheckTextBox(screenWidthText, "平幕宽未设置，无法保存方案！", "保存方案出错")) return;
                if (!CheckTextBox(screenHeightText, "平幕高未设置，无法保存方案！", "保存方案出错")) return;
                if (!CheckTextBox(projectorNumberText, "投影机数量未设置，无法保存方案！", "保存方案出错")) return;
            }
            else if (arcRadioBtn.IsChecked == true)
            {
                // Curved projects need chord, angle and radius as text too; a drawing run fills
                // those boxes when it derives them.
                if (!CheckTextBox(screenWidthText, "弧幕弧长未设置，无法保存方案！请绘图后再进行保存。", "保存方案出错")) return;
                if (!CheckTextBox(chordLengthText, "弧幕弦长未设置，无法保存方案！请绘图后再进行保存。", "保存方案出错")) return;
                if (!CheckTextBox(arcAngleText, "弧幕弧角度未设置，无法保存方案！请绘图后再进行保存。", "保存方案出错")) return;
                if (!CheckTextBox(radiusText, "弧幕半径未设置，无法保存方案！请绘图后再进行保存。", "保存方案出错")) return;
                if (!CheckTextBox(screenHeightText, "弧幕高未设置，无法保存方案！", "保存方案出错")) return;
                if (!CheckTextBox(projectorNumberText, "投影机数量未设置，无法保存方案！", "保存方案出错")) return;
            }

            Boolean coverIt = false;
            // An existing name asks before overwriting, and No leaves the file unchanged.
            if (projectComboBox.Items.Contains(projectComboBox.Text))
            {
                if (MessageBoxResult.Yes == MessageBox.Show("是否覆盖已有项目？", "是否覆盖项目", MessageBoxButton.YesNo))
                {
                    coverIt = true;
                }
                else
                {
                    return;
                }
            }
            XmlNodeList nodeList = xmlDoc.SelectSingleNode("投影方案设计").ChildNodes;
            foreach (XmlNode xn in nodeList)
            {
                XmlElement xmlElt = (XmlElement)xn;
                if (xmlElt.Name == "方案")
                {
                    XmlElement xmlPrjElt = null;

                    //是否覆盖
                    if (coverIt)
                    {
                        XmlNodeList tempNodeList = xmlElt.ChildNodes;
                        foreach (XmlNode temp in tempNodeList)
                        {
                            XmlElement tempElt = (XmlElement)temp;
                            if (tempElt.Name == projectComboBox.Text)
                            {
                                xmlPrjElt = tempElt;
                                break;
                            }
                        }
                        // A listed scheme that this section does not hold is looked for in the
                        // next 方案 section.
                        if (xmlPrjElt == null)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        projectComboBox.Items.Add(projectComboBox.Text);
                        // The project name becomes the XML element name, which is why
                        // OnLogoTextBoxPreviewTextInput lets only letters and Chinese characters
                        // into the name box; CreateElement throws for names XML does not allow.
                        xmlPrjElt = xmlDoc.CreateElement(projectComboBox.Text);

                    }
                    // Stored texts are the combo boxes' display strings, which loading later
                    // matches back with IndexOf.
                    xmlPrjElt.SetAttribute("投影机型号", projectorTypeComboBox.Text);
                    xmlPrjElt.SetAttribute("分辨率", resolutionComboBox.Text);
                    xmlPrjElt.SetAttribute("镜头型号", lensTypeComboBox.Text);
                    if (flatRadioBtn.IsChecked == true)
                    {
                        xmlPrjElt.SetAttribute("幕类型", "平幕");
                    }
                    else if (arcRadioBtn.IsChecked == true)
                    {
                        xmlPrjElt.SetAttribute("幕类型", "弧幕");
                        // Curved projects store chord, angle and radius from their boxes, which
                        // the checks above test and loading fills.
                        xmlPrjElt.SetAttribute("弦长", chordLengthText.Text);
                        xmlPrjElt.SetAttribute("弧角度", arcAngleText.Text);
                        xmlPrjElt.SetAttribute("半径", radiusText.Text);
                    }
                    xmlPrjElt.SetAttribute("幕宽", screenWidthText.Text);
                    xmlPrjElt.SetAttribute("幕高", screenHeightText.Text);
                    xmlPrjElt.SetAttribute("投影机数量", projectorNumberText.Text);
                    // For an overwrite the element is already a child; AppendChild moves it to the
                    // end of the section instead of duplicating it.
                    xmlElt.AppendChild(xmlPrjElt);
                    break;
                }

            }



            // The whole document is written back, including anything the projector and lens editor
            // changed in it.
            xmlDoc.Save(strXmlPath);
        }

        /**************选取方案触发过程中事件********************/
        private void OnProjectComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Loading a project wipes the drawing and the shape fields first.
            drawArea.Children.Clear();
            
            showInfoGrid.Visibility = Visibility.Hidden;
            screenWidthText.Text = "";
            screenHeightText.Text = "";
            chordLengthText.Text = "未勾选";
            arcAngleText.Text = "未勾选";
            radiusText.Text = "未勾选";

            if (this.Title != "ProjectorCalculator 示例科技www.projector-vendor.example") { this.Close(); return; }
            XmlNodeList nodeList = xmlDoc.SelectSingleNode("投影方案设计").ChildNodes;
            foreach (XmlNode xn in nodeList)
            {
                XmlElement xmlElt = (XmlElement)xn;
                if (xmlElt.Name == "方案")
                {

                    XmlNodeList tempNodeList = xmlElt.ChildNodes;
                    foreach (XmlNode temp in tempNodeList)
                    {
                        XmlElement tempElt = (XmlElement)temp;

                        if ((projectComboBox.SelectedItem != null && tempElt.Name == projectComboBox.SelectedItem.ToString()))
                        {

                            // IndexOf returns −1 for a stored text no longer in the list, which
                            // clears that selection. Each assignment raises its own handler, so
                            // the projector also refills the resolutions and may pick its default
                            // lens before the saved ones are applied.
                            projectorTypeComboBox.SelectedIndex = projectorTypeComboBox.Items.IndexOf(tempElt.GetAttribute("投影机型号"));
                            resolutionComboBox.SelectedIndex = resolutionComboBox.Items.IndexOf(tempElt.GetAttribute("分辨率"));
                            lensTypeComboBox.SelectedIndex = lensTypeComboBox.Items.IndexOf(tempElt.GetAttribute("镜头型号"));

                            if (tempElt.GetAttribute("幕类型") == "平幕")
                            {
                                flatRadioBtn.IsChecked = true;
                            }
                            else if (tempElt.GetAttribute("幕类型") == "弧幕")
                            {
                                // Checking the curved button shifts the layout, and checking the
                                // four boxes puts 请输入 prompts into their fields; the stored values
                                // then overwrite those prompts, so this order matters.
                                arcRadioBtn.IsChecked = true;
                                arcLengthCheckBox.IsChecked = true;
                                chordLengthCheckBox.IsChecked = true;
                                arcAngleCheckBox.IsChecked = true;
                                radiusCheckBox.IsChecked = true;
                                chordLengthText.Text = tempElt.GetAttribute("弦长");
                                arcAngleText.Text = tempElt.GetAttribute("弧角度");
                                radiusText.Text = tempElt.GetAttribute("半径");
                            }
                            screenWidthText.Text = tempElt.GetAttribute("幕宽");
                            screenHeightText.Text = tempElt.GetAttribute("幕高");
                            projectorNumberText.Text = tempElt.GetAttribute("投影机数量");
                            
                        }
                    }
                    break;
                }

            }
            // The document is saved even though loading changes nothing in it.
            xmlDoc.Save(strXmlPath);
        }
        /**************删除方案触发过程中事件********************/
        private void OnDelProjectButtonClick(object sender, RoutedEventArgs e)
        {
            // Deletes by the text in the name box, which must match an existing entry.
            if (projectComboBox.Items.Contains(projectComboBox.Text))
            {
                MessageBoxResult result = MessageBox.Show("是否删除" + projectComboBox.Text + "方案?", "确认是否删除", MessageBoxButton.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    XmlNodeList nodeList = xmlDoc.SelectSingleNode("投影方案设计").ChildNodes;
                    foreach (XmlNode xn in nodeList)
                    {
                        XmlElement xmlElt = (XmlElement)xn;
                        if (xmlElt.Name == "方案")
                        {
                            XmlNodeList tempNodeList = xmlElt.ChildNodes;
                            foreach (XmlNode temp in tempNodeList)
                            {
                                XmlElement tempElt = (XmlElement)temp;
                                if (tempElt.Name == projectComboBox.Text)
                                {
                                    if (this.Title != "ProjectorCalculator 示例科技www.projector-vendor.example") { this.Close(); return; }

                                    xmlElt.RemoveChild(temp);
                                    projectComboBox.Items.Remove(projectComboBox.Text);
                                    xmlDoc.Save(strXmlPath);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show("操作错误，无此方案或此方案从未保存过，无法删除。", "非法操作");
            }

        }

        /**************slider滑块拖动触发过程中事件********************/
        private void OnRatioSliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

            // Changes the drawing width by two pixels per slider step and redraws with the slider
            // as sender, which keeps the current distance.
            int num = ((int)ratioSlider.Value);
            // Returns if the handler fires before InitializeComponent has assigned the label
            // field.
            if (this.ratioSliderLabel == null)
            {
                return;
            }

            // Slider −100..100 gives 200..600 pixels; a value of 50 gives 500, so a 10 m screen
            // draws at 50 px/m.
            scaleTemp2 = scaleTemp + 2 * num;
            // While the draw button resets the slider, that drawing goes on at the new scale.
            if (isdSliderValueChanged)
            {
                return;
            }
            OnStartDrawingButtonClick(sender, new RoutedEventArgs());

            // Millimetres per pixel: 1000 / 50 = 20.
            ratioSliderLabel.Text = ((1/scale)*1000).ToString();
        }
        private void OndSliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The distance label is in whole millimetres.
            dSliderLabel.Text = ((int)(dSlider.Value * 1000)).ToString();

            

            // The flag is raised while a drawing sets the slider's value and range itself; those
            // changes start no other drawing.
            if (isdSliderValueChanged)
            {
                return;
            }

            OnStartDrawingButtonClick(sender, new RoutedEventArgs());
        }

        /**************标记投影机触发过程中事件********************/
        private void MarkProjector(Point start, Point end, Point cadStart, Point cadEnd)
        {
            // Angle of the line from the screen point to the projector, in degrees from
            // horizontal: start (120,1) and end (100,201) give atan(200/20) = 84.29°, and a
            // vertical line divides by zero into infinity, giving 90°.
            Double angleT = Math.Atan(Math.Abs((end.Y - start.Y) / (end.X - start.X))) * 180 / Math.PI;
            Double angle = 0;
            // The body is turned by 90° minus that angle, clockwise when the screen point is to
            // the right and counter-clockwise otherwise, so it extends away from the screen along
            // the line; the example turns it 5.71° clockwise. The CAD rectangle uses metres with y
            // negated.
            if (start.X >= end.X)
            {
                angle = 90 - angleT;
                DrawingRectangle(new Rect(end.X - projectorTopWidth / 2 * scale, end.Y, projectorTopWidth * scale, projectorTopHeight * scale),
                    new Rect(cadEnd.X - projectorTopWidth / 2, -cadEnd.Y, projectorTopWidth, projectorTopHeight), 0, 0, angle);
            }
            else if (start.X < end.X)
            {
                angle = -(90 - angleT);
                DrawingRectangle(new Rect(end.X - projectorTopWidth / 2 * scale, end.Y, projectorTopWidth * scale, projectorTopHeight * scale),
                    new Rect(cadEnd.X - projectorTopWidth / 2, -cadEnd.Y, projectorTopWidth, projectorTopHeight), 0, 0, angle);
            }
        }

        /**************标记画出来的线触发过程中事件********************/
        //标记画出来的线
        private void MarkDrawingLine(Point start, Point end, Point cadStartPt, Point cadEndPt, SolidColorBrush brush)
        {
            //勾股定理
            Double pointLength = Math.Sqrt(Math.Pow(Math.Abs(end.X - start.X), 2) + Math.Pow(Math.Abs(end.Y - start.Y), 2));
            //反正弦算出弧度
            Double pointAngle = Math.Asin((end.Y - start.Y) / pointLength);
            
            //显示标记线
            Label pointlabel = new Label();
            // The label shows the line's pixel length in millimetres, 200 pixels at 40 px/m being
            // 5000; pointAngle is the arcsine of the vertical part over that length.
            pointlabel.Content = pointLength / scale * 1000;
            pointlabel.Foreground = brush;
            Double labelX = 0;
            Double labelY = 0;
            Double labelmX = 0;
            Double labelmY = 0;
            Double labelAngle = pointAngle * 180 / Math.PI;
            RotateTransform rot = new RotateTransform();
            // The label sits a third of the way from end toward start, mirrored by side, and is
            // rotated to lie along the line; the two-thirds point labelmX, labelmY goes into the
            // right and bottom margins.
            if (start.X >= end.X)
            {
                labelX = end.X + Math.Cos(pointAngle) * pointLength / 3;
                labelY = end.Y - Math.Sin(pointAngle) * pointLength / 3;
                labelmX = end.X + Math.Cos(pointAngle) * pointLength * 2 / 3;
                labelmY = end.Y - Math.Sin(pointAngle) * pointLength * 2 / 3;
                rot.Angle = -labelAngle;
            }
            else if (start.X < end.X)
            {
                labelX = end.X - Math.Cos(pointAngle) * pointLength / 3;
                labelY = end.Y - Math.Sin(pointAngle) * pointLength / 3;
                labelmX = end.X - Math.Cos(pointAngle) * pointLength * 2 / 3;
                labelmY = end.Y - Math.Sin(pointAngle) * pointLength * 2 / 3;
                rot.Angle = -(180 - labelAngle);
            }
            pointlabel.Margin = new Thickness(labelX - 18 - 15 * Math.Cos(pointAngle), labelY, labelmX, labelmY);
            pointlabel.RenderTransform = rot;
            drawArea.Children.Add(pointlabel);

            // The line itself is dashed, so DrawingLine adds nothing to the script for it.
            DrawingLine(start, end, start, end, brush, true);

            FileStream myFs1 = new FileStream(cadPath, FileMode.Append);
            StreamWriter mysw1 = new StreamWriter(myFs1);
            // The script gets an aligned dimension between the two points in millimetres with y
            // negated, text height 180, in the brush's colour; the dimension line position is the
            // end point itself.
            mysw1.Write("dimtxt\r\n" +
                        "180\r\n" +
                        "-color\r\nt\r\n" +
                        brush.Color.R + "," + brush.Color.G + "," + brush.Color.B + "\r\n" +
                        "dimaligned\r\n" +
                        (cadStartPt.X * 1000) + "," + (-cadStartPt.Y * 1000) + "\r\n" +
                        (cadEndPt.X * 1000) + "," + (-cadEndPt.Y * 1000) + "\r\n" +
                        (cadEndPt.X * 1000) + "," + (-cadEndPt.Y * 1000) + "\r\n");
            mysw1.Flush();
            mysw1.Close();
            myFs1.Close();



        }


        /************TextBox文本限定输入判断************/
        private void OnTextBoxPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Filters keystrokes in the numeric boxes; setting e.Handled to true refuses the typed
            // text.
            String sourceText = ((TextBox)e.Source).Text;

            // A 请输入 prompt is cleared on the first keystroke.
            if (sourceText.Length >= 3 && sourceText.Substring(0, 3) == "请输入")
            {
                ((TextBox)e.Source).Text = "";
                sourceText = ((TextBox)e.Source).Text;
            }
            // A leading 0 becomes "0." with the caret at the end, so typing 0 then 5 gives 0.5.
            if (e.Text == "0" && sourceText.Length == 0)
            {
                ((TextBox)e.Source).Text = "0.";
                sourceText = ((TextBox)e.Source).Text;
                e.Handled = true;
                ((TextBox)e.Source).SelectionStart = int.MaxValue;//将光标调到后一格
            }
            else if (e.Text == ".")
            {
                // A second decimal point is refused.
                if (sourceText.Contains("."))     // 判断当前的文本中有没有 “.”
                {
                    e.Handled = true;     // 如果有 “.” 则不输入。
                }
            }
            else
            {
                // For other keys the check below sees the text as it would be after this key.
                sourceText = ((TextBox)e.Source).Text + e.Text;
            }
            // The pattern only requires the text to end in a digit or dot, so in effect it judges
            // the key just typed.
            if (!Regex.IsMatch(sourceText, @"[0-9.]+$")) // 不能输入字符
            {
                // A Chinese character or full-width punctuation at the end removes the character
                // before the caret from the box and moves the caret to the end; Latin letters are
                // just refused; anything else empties the box. In all three cases the key is
                // refused.
                if (Regex.IsMatch(sourceText, @"[\u4e00-\u9fa5，。？：；‘’！“”—……、【】《》（）！￥×÷²]+$"))
                {
                    if (((TextBox)e.Source).SelectionStart > 0)
                    {
                        ((TextBox)e.Source).Text = ((TextBox)e.Source).Text.Remove(((TextBox)e.Source).SelectionStart - 1, 1);
                    }
                    ((TextBox)e.Source).SelectionStart = ((TextBox)e.Source).Text.Length;//将光标调到后一格
                }
                else if (Regex.IsMatch(sourceText, @"[A-Za-z]+$"))
                {
                    e.Handled = true;
                }
                else
                {
                    ((TextBox)e.Source).Text = "";
                }
                e.Handled = true;
            }
            

            base.OnPreviewTextInput(e);
        }

        /************TextBox单击后全选************/
        private void OnTextPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ((TextBox)e.Source).SelectAll();
            ((TextBox)e.Source).SelectionStart = 0;
            ((TextBox)e.Source).Foreground = Brushes.Black;
            ((TextBox)e.Source).Background = Brushes.White;
            // Clicking selects the whole text and switches to black on white while editing;
            // OnTextLostFocus switches back.
            base.OnPreviewMouseLeftButtonUp(e);
        }

        /************TextBox失去焦点************/
        private void OnTextLostFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)e.Source).Foreground = Brushes.White;
            ((TextBox)e.Source).Background = Brushes.Black;
            base.OnLostFocus(e);
        }
        /************绘画安装信息选择框选中事件************/
        private void showInstallInfoCheckBoxChecked(object sender, RoutedEventArgs e)
        {
            // Toggling the install view redraws with the check box as sender, which keeps the
            // slider distance and switches the script to the install or projection file name.
            OnStartDrawingButtonClick(showInstallInfoCheckBox, e);
            

        }
        /*************绘画安装信息选择框未选中事件*************/
        private void showInstallInfoCheckBoxUnchecked(object sender, RoutedEventArgs e)
        {
            OnStartDrawingButtonClick(showInstallInfoCheckBox, e);
            
        }
        /*************截取小数点后指定位数事件*************/
        private Double NumberTruncate(Double d,int i)
        {
            // Truncates toward zero to i decimals: 164.157 with i = 1 gives 1641.57, then 1641,
            // then 164.1, and −1.25 gives −1.2.
            return (int)(d*Math.Pow(10,i))/Math.Pow(10,i);
        }

        /************Logo变化判断************/
        private void OnLogoTextBoxPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Filters the project name, which is saved as an XML element name; a 请输入 prompt is
            // cleared first, as in the number filter.
            String sourceText = ((ComboBox)e.Source).Text;

            if (sourceText.Length >= 3 && sourceText.Substring(0, 3) == "请输入")
            {
                ((ComboBox)e.Source).Text = "";
                sourceText = ((ComboBox)e.Source).Text;
            }
            sourceText = ((ComboBox)e.Source).Text + e.Text;

            // The text with the new key must end in a Chinese character or a Latin letter, so
            // every digit, space or symbol is refused with a message.
            if (!Regex.IsMatch(sourceText, @"[\u4e00-\u9fa5A-Za-z]+$")) // 不能输入字符
            {
                // Full-width punctuation is only refused; any other refused key also empties the
                // name box.
                if (Regex.IsMatch(sourceText, @"[，。？：；‘’！“”—……、【】《》（）！￥×÷²]$"))
                {
                    MessageBox.Show("不能输入特殊符号或数字，请输入中文或者英文。", "输入错误");
                    e.Handled = true;
                }
                else
                {
                    MessageBox.Show("不能输入特殊符号或数字，请输入中文或者英文。", "输入错误");
                    e.Handled = true;
                    ((ComboBox)e.Source).Text = "";
                }

            }
            
            base.OnPreviewTextInput(e);
        }
    }
    

}
