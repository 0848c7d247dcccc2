/*
 * Edits the lens section of an XML document that the caller passes in, keeping a list box of
 * "brand model" strings in step with the child elements of the 镜头 element under the 投影方案设计 root.
 * Each lens is stored as an element whose tag is the brand, with attributes for the model, the
 * kind of known data and the four range values, all as text. Selecting a list entry splits it at
 * the first space to find the element and load it into the text boxes. Add checks the boxes
 * required by the checked radio button, then creates or overwrites the element. Delete removes the
 * element matching the brand and model boxes. Both save the whole document immediately, and the
 * preview-input handlers filter keystrokes in each box.
 */
namespace 窗体效果
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
 　　 using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// LensWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LensWindow : Window
    {
        //xml文档类声明为类的公共变量
        private System.Xml.XmlDocument xmlDoc;

        /// <summary>
        /// 镜头窗口参数编辑窗口
        /// </summary>
        public LensWindow()
        {
            // With no document attached, xmlDoc stays null and the list stays empty; the handlers
            // that walk xmlDoc need the constructor that takes a document.
            this.InitializeComponent();
        }

        /// <summary>
        /// 镜头窗口参数编辑窗口
        /// </summary>
        public LensWindow(System.Xml.XmlDocument xd)
        {
            // The controls must exist before InitializeControl adds items to lensListBox, so
            // InitializeComponent runs first.
            this.InitializeComponent();
            this.xmlDoc = xd;
            this.InitializeControl();
        }

        /// <summary>
        /// 镜头编辑窗口初始化数据
        /// </summary>
        private void InitializeControl()
        {
            //从xml数据库中读取镜头信息
            System.Xml.XmlNodeList nodeList = xmlDoc.SelectSingleNode("投影方案设计").ChildNodes;
            // Every child of the root is cast to XmlElement, so each child is expected to be an
            // element.
            foreach (System.Xml.XmlNode root in nodeList)//遍历根结点
            {
                System.Xml.XmlElement items = (System.Xml.XmlElement)root; //将该结点转化为元素      				
                if (items.Name == "镜头")//如果该元素名为镜头
                {
                    System.Xml.XmlNodeList lensNodeList = items.ChildNodes;
                    // An empty lens section returns from the whole method, leaving the list empty.
                    if (lensNodeList.Count == 0)
                    {
                        return;
                    }
                    else
                    {
                        foreach (System.Xml.XmlNode lensNode in lensNodeList)
                        {
                            System.Xml.XmlElement lens = (System.Xml.XmlElement)lensNode;//将子结点转化为元素 
                            // The entry format is brand, one space, model: an element with tag ABC
                            // and model "X 100" shows as "ABC X 100"; Add and Delete compare
                            // against this exact string.
                            this.lensListBox.Items.Add(lens.Name + " " + lens.GetAttribute("型号"));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 增加按钮响应函数
        /// </summary>
        private void OnAddLensButtonClick(object sender, RoutedEventArgs e)
        {
            // The && stops at the first failing box, so only one message is shown per click.
            if (this.CheckTextBox(this.logoText , "请正确输入品牌名！" , "镜头参数错误") &&
                this.CheckTextBox(this.typeText , "请正确输入镜头型号！" , "镜头参数错误"))
            {
                
                // The checked radio button decides which range boxes are required; the hidden
                // boxes are not checked.
                if (this.fButton.IsChecked == true)//已知焦距
                {
                    if (!this.CheckTextBox(this.fMinText, "请正确输入镜头焦距最小值！", "镜头参数错误") ||
                    !this.CheckTextBox(this.fMaxText, "请正确输入镜头焦距最大值！", "镜头参数错误"))
                    {
                        return;
                    }
                }
                else if (this.throwRatioButton.IsChecked == true)//已知投射比
                {
                    if (!this.CheckTextBox(this.throwRatioMinText, "请正确输入镜头投射比！", "镜头参数错误") ||
                        !this.CheckTextBox(this.throwRatioMaxText, "请正确输入镜头投射比！", "镜头参数错误"))
                    {
                        return;
                    }
                }
                else if (this.fThrowRatioButton.IsChecked == true)//已知焦距投射比
                {
                    if (!this.CheckTextBox(this.fMinText, "请正确输入镜头焦距最小值！", "镜头参数错误") ||
                        !this.CheckTextBox(this.fMaxText, "请正确输入镜头焦距最大值！", "镜头参数错误") ||
                        !this.CheckTextBox(this.throwRatioMinText, "请正确输入镜头投射比！", "镜头参数错误") ||
                        !this.CheckTextBox(this.throwRatioMaxText, "请正确输入镜头投射比！", "镜头参数错误"))
                    {
                        return;
                    }
                }
                else
                {
                    // With no radio button checked, nothing is stored.
                    MessageBox.Show("请选择镜头已知数据填写数据！", "镜头参数错误");
                    return;
                }

                //logo名为关键字，若品牌信息已存在，
                bool isCover = false;
                // A duplicate is an exact match of the brand and model text against a list entry;
                // on Yes the existing element is overwritten instead of a second one being
                // created.
                if (this.lensListBox.Items.Contains(this.logoText.Text + " " + this.typeText.Text))
                {
                    MessageBoxResult result = MessageBox.Show("镜头数据库中已有该镜头品牌型号，是否覆盖？", 
                        "镜头参数入库", MessageBoxButton.YesNo);
                    if (result == MessageBoxResult.No)
                    {
                        // Declining leaves the list and the XML untouched.
                        return;
                    }
                    else if (result == MessageBoxResult.Yes)
                    {
                        isCover = true;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // A new entry is added to the list before its element is built below.
                    this.lensListBox.Items.Add(this.logoText.Text + " " + this.typeText.Text);
                }


                System.Xml.XmlNodeList nodeList = xmlDoc.SelectSingleNode("投影方案设计").ChildNodes;
                foreach (System.Xml.XmlNode root in nodeList)//遍历根结点
                {
                    System.Xml.XmlElement items = (System.Xml.XmlElement)root; //将该结点转化为元素      				
                    if (items.Name == "镜头")//如果该元素名为镜头
                    {
                        System.Xml.XmlElement lens = null;
                        // When overwriting, the element is found by its tag and model attribute,
                        // the same key the list uses.
                        if (isCover)
                        {
                            //逐个匹配品牌型号
                            System.Xml.XmlNodeList leSubList = items.ChildNodes;
                            foreach (System.Xml.XmlNode lensNode in leSubList)
                            {
                                System.Xml.XmlElement lensSub = (System.Xml.XmlElement)lensNode;//将子结点转化为元素 
                                if (lensSub.Name == this.logoText.Text && lensSub.GetAttribute("型号") ==
                                    this.typeText.Text)
                                {
                                    lens = lensSub;
                                    break;
                                }
                            }
                            // A listed lens that this section does not hold is looked for in the
                            // next 镜头 section.
                            if (lens == null)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            //新建型号节点
                            lens = xmlDoc.CreateElement(this.logoText.Text);
                        }
                        
                        // The same attribute writes serve both new and overwritten elements.
                        lens.SetAttribute("型号", this.typeText.Text);
                        string lensKnownAttribute = "";
                        if(this.fButton.IsChecked == true)
                        {
                            lensKnownAttribute = "焦距";
                        }
                        else if (this.throwRatioButton.IsChecked == true)
                        {
                            lensKnownAttribute = "投射比";
                        }
                        else if (this.fThrowRatioButton.IsChecked == true)
                        {
                            lensKnownAttribute = "焦距+投射比";
                        }
                        // The stored value is one of three fixed strings, which the selection
                        // handler reads back to choose a radio button.
                        lens.SetAttribute("已知数据", lensKnownAttribute);
                        // All four range texts are stored whatever the mode, so the text of hidden
                        // boxes is saved too.
                        lens.SetAttribute("投射比最小值", this.throwRatioMinText.Text);
                        lens.SetAttribute("投射比最大值", this.throwRatioMaxText.Text);
                        lens.SetAttribute("焦距最小值", this.fMinText.Text);
                        lens.SetAttribute("焦距最大值", this.fMaxText.Text);

                        // For an overwritten element already in the section, AppendChild moves it
                        // to the end of the section, while its list entry keeps its place.
                        items.AppendChild(lens);
                        // Only the first 镜头 section (when overwriting, the first that holds the
                        // lens) is updated.
                        break;
                    }
                }
                                               
                //投影方案设计模版存储入新的xml文件
                string filePath;
                // The file is written to the program's base directory and replaces the whole saved
                // document.
                filePath = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                filePath += "投影方案设计.xml";
                xmlDoc.Save(filePath);
            }
        }

        /// <summary>
        /// 删除按钮响应函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDelLensButtonClick(object sender, RoutedEventArgs e)
        {
            // Deletion is keyed on the brand and model boxes, not on the list selection, and the
            // combined text must exactly match a list entry.
            if (this.lensListBox.Items.Contains(this.logoText.Text + " " + this.typeText.Text))
            {
                //匹配品牌型号，弹出确认框
                MessageBoxResult result = MessageBox.Show("是否删除" + this.logoText.Text + " " + this.typeText.Text + "镜头数据?", 
                    "确认是否删除", MessageBoxButton.YesNo);
                // Any answer other than Yes leaves the data unchanged.
                if (result == MessageBoxResult.Yes)
                {
                    System.Xml.XmlNodeList nodeList =
                        this.xmlDoc.SelectSingleNode("投影方案设计").ChildNodes;
                    foreach (System.Xml.XmlNode root in nodeList)//遍历根结点
                    {
                        System.Xml.XmlElement items = (System.Xml.XmlElement)root; //将该结点转化为元素      				
                        if (items.Name == "镜头")//如果该元素名为镜头
                        {
                            System.Xml.XmlNodeList lensNodeList = items.ChildNodes;
                            
                            foreach (System.Xml.XmlNode lensNode in lensNodeList)
                            {
                                System.Xml.XmlElement lens = (System.Xml.XmlElement)lensNode;
                                if (lens.Name == this.logoText.Text && lens.GetAttribute("型号")
                                    == this.typeText.Text)
                                {
                                    // The XML element and its list entry are removed together, and
                                    // the file is saved immediately.
                                    items.RemoveChild(lensNode);
                                    this.lensListBox.Items.Remove(this.logoText.Text + " " + this.typeText.Text);
                                    //投影方案设计模版存储入新的xml文件
                                    string filePath;
                                    filePath = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                                    filePath += "投影方案设计.xml";
                                    xmlDoc.Save(filePath);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Shown when the brand and model text matches no list entry.
                MessageBox.Show("操作错误，投影机数据库中无此型号投影机。", "非法操作");
            }
        }

        /// <summary>
        /// 格式化字符串，获取lens名称
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string getFormatedLensName(string str)
        {
            // The brand is the text before the first space: "ABC X 100" gives "ABC".
            string[] mStringArray = str.Split(' ');
            return mStringArray[0];
        }

        /// <summary>
        /// 格式化字符串，获取lens型号
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string getFormatedLensArgs(string str)
        {
            // Splitting into at most two parts keeps spaces inside the model: "ABC X 100" gives "X
            // 100"; entries built by this window always contain the separating space.
            string[] mStringArray = str.Split(new char[] { ' ' }, 2);
            return mStringArray[1];
        }

        /// <summary>
        /// 镜头型号列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLensListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selection becomes null when it is cleared, for example after an entry is
            // removed, so there is nothing to load.
            if (this.lensListBox.SelectedItem == null)
            {
                return;
            }
            string lensName = getFormatedLensName(this.lensListBox.SelectedItem.ToString());
            string lensArgs = getFormatedLensArgs(this.lensListBox.SelectedItem.ToString());

            // The lens is found by the same tag-and-model key used by Add and Delete.
            System.Xml.XmlNodeList nodeList = xmlDoc.SelectSingleNode("投影方案设计").ChildNodes;
            foreach (System.Xml.XmlNode root in nodeList)//遍历根结点
            {
                System.Xml.XmlElement items = (System.Xml.XmlElement)root; //将该结点转化为元素      				
                if (items.Name == "镜头")//如果该元素名为镜头
                {
                    System.Xml.XmlNodeList lensNodeList = items.ChildNodes;
                    foreach (System.Xml.XmlNode lensNode in lensNodeList)
                    {
                        System.Xml.XmlElement lens = (System.Xml.XmlElement)lensNode;//将子结点转化为元素 
                        if (lens.Name == lensName && lens.GetAttribute("型号") ==
                                    lensArgs)
                        {
                            this.logoText.Text = lens.Name;
                            this.typeText.Text = lens.GetAttribute("型号");
                            string knownAttribute = lens.GetAttribute("已知数据");
                            // Checking a radio button fires its Checked handler, which shows the
                            // matching input grids.
                            if (knownAttribute == "焦距")
                            {
                                this.fButton.IsChecked = true;
                            }
                            else if (knownAttribute == "投射比")
                            {
                                this.throwRatioButton.IsChecked = true;
                            }
                            else
                            {
                               // Any value other than the two single-mode strings selects the
                               // combined mode.
                               this.fThrowRatioButton.IsChecked = true;
                            }
                            this.throwRatioMinText.Text = lens.GetAttribute("投射比最小值");
                            this.throwRatioMaxText.Text = lens.GetAttribute("投射比最大值");
                            this.fMinText.Text = lens.GetAttribute("焦距最小值");
                            this.fMaxText.Text = lens.GetAttribute("焦距最大值");
                            break;
                        }
                    }
                    // Stops after the first 镜头 section, whether or not a match was found.
                    break;
                }
            }
        }

        /// <summary>
        /// 退出按钮响应函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnExitButtonClick(object sender, RoutedEventArgs e)
        {
            // Nothing is saved here; Add and Delete already saved their changes.
            this.Close();
        }

        /// <summary>
        /// 镜头参数编辑窗口输入预览响应函数
        /// </summary>
        private void OnTextBoxPreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Handles the four numeric range boxes; the candidate text is built by appending the
            // typed character, ignoring the caret position.
            string  str = ((TextBox)e.Source).Text;
            // Placeholder text beginning with 请输入 is cleared on the first keystroke.
            if (str.Length >= 3 && str.Substring(0, 3) == "请输入")
            {
                ((TextBox)e.Source).Text = "";
                str = ((TextBox)e.Source).Text;
            }

            // A leading zero becomes "0." and the keystroke is consumed so the 0 is not inserted
            // twice; the caret then goes to the end.
            if (e.Text == "0" && str.Length == 0)
            {
                ((TextBox)e.Source).Text = "0.";
                str = ((TextBox)e.Source).Text;
                e.Handled = true;
                ((TextBox)e.Source).SelectionStart = Int32.MaxValue;
            }
            else if (e.Text == ".")
            {
                // A second decimal point is refused.
                if (str.Contains("."))
                {
                    e.Handled = true;
                }
            }
            else
            {
                // For a dot that is allowed, str stays the current text, so a dot typed into an
                // empty box gives "" and is rejected below.
                str = ((TextBox)e.Source).Text + e.Text;
            }

            // The pattern is anchored only at the end, so it really tests whether the candidate
            // ends in a digit or a dot: "12"+"5" passes, "12"+"a" fails.
            bool _isValid = System.Text.RegularExpressions.Regex.IsMatch(str, "[0-9.]+$");
            if (!_isValid)
            {
                // If the candidate ends in Chinese text or Chinese punctuation, the character
                // before the caret is removed and the caret moves to the end.
                if (System.Text.RegularExpressions.Regex.IsMatch(str, "[\u4e00-\u9fa5，。？：；‘’！“”—……、【】《》（）！￥×÷²]+$"))
                {
                    if (((TextBox)e.Source).SelectionStart > 0)
                    {
                        ((TextBox)e.Source).Text = ((TextBox)e.Source).Text.Remove(((TextBox)e.Source).SelectionStart - 1, 1);
                    }
                    ((TextBox)e.Source).SelectionStart = ((TextBox)e.Source).Text.Length;
                }
                else if (!System.Text.RegularExpressions.Regex.IsMatch(str, "[A-Za-z]+$")) //输入，未通过正则表达式
                {
                    ((TextBox)e.Source).Text = "";
                }
                // A failing keystroke is always consumed; a trailing Latin letter is simply
                // ignored, and any other character clears the box.
                e.Handled = true;
            }
            // Passes the event on to the window's own preview text input handling.
            base.OnPreviewTextInput(e);
        }


        /// <summary>
        /// 品牌文本框预览输入
        /// </summary>
        private void OnLogoTextBoxPreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Brand box: the same placeholder clearing, then the candidate is current text plus
            // the typed character.
            string str = ((TextBox)e.Source).Text;
            if (str.Length >= 3 && str.Substring(0, 3) == "请输入")
            {
                ((TextBox)e.Source).Text = "";
                str = ((TextBox)e.Source).Text;
            }

            str = ((TextBox)e.Source).Text + e.Text;

            // End-anchored, so only the last character must be a Chinese character or a Latin
            // letter: "ABC"+"1" fails.
            bool _isValid = System.Text.RegularExpressions.Regex.IsMatch(str, "[\u4e00-\u9fa5A-Za-z]+$");
            if (!_isValid)
            {
                // Chinese punctuation removes the character before the caret and keeps the rest;
                // any other rejected character, such as a digit, clears the box.
                if (System.Text.RegularExpressions.Regex.IsMatch(str, "[，。？：；‘’！“”—……、【】《》（）！￥×÷²]$"))
                {
                    MessageBox.Show("不能输入特殊符号或数字，请输入中文或者英文。", "输入错误");
                    e.Handled = true;
                    if (((TextBox)e.Source).SelectionStart > 0)
                    {
                        ((TextBox)e.Source).Text = ((TextBox)e.Source).Text.Remove(((TextBox)e.Source).SelectionStart - 1, 1);
                    }
                    ((TextBox)e.Source).SelectionStart = ((TextBox)e.Source).Text.Length;
                }
                else
                {
                    MessageBox.Show("不能输入特殊符号或数字，请输入中文或者英文。", "输入错误");
                    e.Handled = true;
                    ((TextBox)e.Source).Text = "";
                }
            }

            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// 型号文本框预览输入
        /// </summary>
        private void OnTypeTextPreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Model box: the same placeholder clearing and candidate building as the brand box.
            string str = ((TextBox)e.Source).Text;
            if (str.Length >= 3 && str.Substring(0, 3) == "请输入")
            {
                ((TextBox)e.Source).Text = "";
                str = ((TextBox)e.Source).Text;
            }

            str = ((TextBox)e.Source).Text + e.Text;

            // Rejects a candidate whose last character is =, {, }, [, ], 【 or 】; such a keystroke
            // clears the whole box.
            bool _isValid = System.Text.RegularExpressions.Regex.IsMatch(str, "[^={}\\[\\]【】]+$");
            if (!_isValid)
            {
                MessageBox.Show("不能输入特殊符号\"=\"、\"{\"、\"}\"、\"[\"、\"]\"，请输入中文、英文、数字和基本符号。", "输入错误");
                e.Handled = true;
                ((TextBox)e.Source).Text = "";
            }

            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// 文本鼠标响应函数
        /// </summary>
        private void OnTextPreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ((TextBox)e.Source).SelectAll();
            ((TextBox)e.Source).Foreground = Brushes.Black;
            ((TextBox)e.Source).Background = Brushes.White;
            // Select-all plus black-on-white marks the box being edited; OnTextLostFocus restores
            // white-on-black.
            base.OnPreviewMouseLeftButtonUp(e);
        }


        /// <summary>
        /// 文本输入失去焦点响应函数
        /// </summary>
        private void OnTextLostFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)e.Source).Foreground = Brushes.White;
            ((TextBox)e.Source).Background = Brushes.Black;
            // Restores the colours used for boxes not being edited.
            base.OnLostFocus(e);
        }

        /// <summary>
        /// 检查文本框内容框架
        /// </summary>
        private bool CheckTextBox(TextBox check, string sError, string sErrorCaption)
        {
            // Shared by Add for every required box; returns false after showing the message.
            string str = check.Text;
            // Empty text, a lone "0", the auto-inserted "0." and untouched placeholder text are
            // refused; "0.5" passes, and the value is never parsed as a number.
            if (str == "" || str == "0" || str == "0." || (str.Length >= 3 && str.Substring(0, 3) == "请输入"))
            {
                MessageBox.Show(sError, sErrorCaption);
                // Focusing and selecting the offending box lets the user retype it at once.
                check.Focus();
                check.SelectAll();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 焦距单选框响应函数
        /// </summary>
        private void OnfButtonChecked(object sender, RoutedEventArgs e)
        {
            // Focal-length mode shows only the focal grid.
            this.fGrid.Visibility = Visibility.Visible;
            this.throwRatioGrid.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 投射比单选框响应函数
        /// </summary>
        private void OnThrowRatioButtonChecked(object sender, RoutedEventArgs e)
        {
            // Throw-ratio mode moves the ratio grid up to the focal grid's top so it fills the
            // empty space.
            this.fGrid.Visibility = Visibility.Hidden;
            this.throwRatioGrid.Visibility = Visibility.Visible;
            this.throwRatioGrid.Margin = new Thickness(this.throwRatioGrid.Margin.Left, 
                this.fGrid.Margin.Top, 0, 0);
        }

        /// <summary>
        /// 焦距投射比单选框响应函数
        /// </summary>
        private void OnfThrowRatioButtonChecked(object sender, RoutedEventArgs e)
        {
            this.fGrid.Visibility = Visibility.Visible;
            this.throwRatioGrid.Visibility = Visibility.Visible;
            // In combined mode the ratio grid sits below the focal grid: 110 + 60 + 17 = 187 with
            // the layout's values, which puts it back at its layout position.
            this.throwRatioGrid.Margin = new Thickness(this.throwRatioGrid.Margin.Left, 
                this.fGrid.Margin.Top + this.fGrid.Height + 17, 0, 0);
        }
    }
}
