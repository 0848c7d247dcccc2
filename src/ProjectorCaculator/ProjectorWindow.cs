/*
 * Edits the projector entries of a shared XmlDocument whose root is 投影方案设计, holding a 投影机
 * container of projector elements and a 镜头 container of lenses. The constructor that takes a
 * document fills the projector list and the default-lens combo with "name model" strings built
 * from element names and 型号 attributes. The add, delete and select handlers match on those same
 * strings. Selecting a list entry copies a projector's attributes and resolution children back
 * into the form. Add and delete rewrite the document and save it to 投影方案设计.xml in the application
 * base directory after each change. The PreviewTextInput handlers filter keystrokes per box and
 * clear the 请输入 placeholder, and CheckTextBox rejects boxes left empty or zero before anything is
 * written.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.Xml;
using System.Text.RegularExpressions;
using System.Windows.Media;

namespace 窗体效果 {
    public partial class ProjectorWindow : Window {
        // 是否选择了分辨率
        private bool isResolutionSelected = false;
        // 是否选择投影机
        private bool isProjectorSelected = false;
        // xml项目文本
        private XmlDocument xmlDoc;
        // 分辨率类
        private Resolution reso;

        // 构造函数
        public ProjectorWindow() {
            // The parameterless form only builds the controls; xmlDoc stays null and both lists
            // stay empty.
            this.InitializeComponent();
            this.reso = new Resolution();
        }

        public ProjectorWindow(XmlDocument xd) {
            this.InitializeComponent();
            this.reso = new Resolution();
            // The window keeps this same document instance rather than loading its own, so edits
            // made here and in LensWindow go to one tree.
            xmlDoc = xd;
            InitializeControl();
        }

        private void InitializeControl() {
            // The document must have a 投影方案设计 root, otherwise SelectSingleNode returns null and
            // this line throws. This method only appends, so callers clear both controls before
            // calling it again.
            XmlNodeList root = xmlDoc.SelectSingleNode("投影方案设计").ChildNodes;
            // 循环找到根目录下的分类投影机和镜头
            foreach (XmlNode pd in root) {
                XmlElement el = (XmlElement)pd;
                if (el.Name == "投影机") {
                    XmlNodeList projectorNodeList = el.ChildNodes;
                    if (projectorNodeList.Count == 0)
                        continue;
                    foreach (XmlNode x in projectorNodeList) {
                        XmlElement line = (XmlElement)x;
                        // The entry text is the element name, a space, then the 型号 attribute, so
                        // an element Foo with 型号 X1 gives "Foo X1". The other handlers rebuild
                        // this exact string to find a projector.
                        this.projectorListBox.Items.Add(line.Name + " " + line.GetAttribute("型号"));
                    }
                }
                if (el.Name == "镜头") {
                    XmlNodeList lensTypeList = el.ChildNodes;
                    if (lensTypeList.Count != 0) {
                        foreach (XmlNode x in lensTypeList) {
                            XmlElement line = (XmlElement)x;
                            // Lens entries use the same "name model" form. The chosen entry's text
                            // is what gets stored in 默认镜头型号 and matched again when a projector is
                            // selected.
                            this.defaultLensTypeComboBox.Items.Add(line.Name + " " + line.GetAttribute("型号"));
                        }
                    }
                }
            }
        }

        // 修改镜头数据库
        private void OnEditLensDataBaseButtonClick(object sender, RoutedEventArgs e) {
            // LensWindow gets the same document, and ShowDialog blocks until it closes, so the
            // reload below sees whatever lens changes were made.
            LensWindow lw = new LensWindow(xmlDoc);
            lw.ShowDialog();
            // Both controls are cleared because InitializeControl only adds, and it fills both in
            // the same pass.
            this.projectorListBox.Items.Clear();
            this.defaultLensTypeComboBox.Items.Clear();
            this.InitializeControl();
        }

        // 删除投影机
        private void OnDelProjectorButtonClick(object sender, RoutedEventArgs e) {
            // The target comes from the brand and model text boxes, not from the list selection.
            // The typed or loaded pair must exactly match an existing "brand model" entry.
            if (projectorListBox.Items.Contains(this.logoText.Text + " " + this.typeText.Text)) {
                // 提示框，就是点击的时候出现的那个框
                MessageBoxResult result = MessageBox.Show("是否删除" + this.logoText.Text + " " + this.typeText.Text + "投影机数据?", "确认是否删除", MessageBoxButton.YesNo);
                if (result == MessageBoxResult.Yes) {
                    XmlNodeList root = xmlDoc.SelectSingleNode("投影方案设计").ChildNodes;
                    foreach (XmlNode pd in root) {
                        XmlElement el = (XmlElement)pd;
                        if (el.Name == "投影机") {
                            XmlNodeList projectorNodeList = el.ChildNodes;
                            foreach (XmlNode x in projectorNodeList) {
                                XmlElement line = (XmlElement)x;
                                // The match uses both the element name (the brand) and 型号, because
                                // one brand name can appear for several models.
                                if (line.Name == this.logoText.Text && line.GetAttribute("型号") == this.typeText.Text) {
                                    el.RemoveChild(x);
                                    this.projectorListBox.Items.Remove(this.logoText.Text + " " + this.typeText.Text);
                                    string AppPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                                    AppPath += "投影方案设计.xml";
                                    // The file is saved right after the removal, so the file on
                                    // disk follows each delete.
                                    xmlDoc.Save(AppPath);
                                }
                            }
                        }
                    }
                }
            } else {
                MessageBox.Show("操作错误，投影机数据库中无此型号投影机。", "非法操作");
            }
        }

        // 添加投影机
        private void OnAddProjectorButtonClick(object sender, RoutedEventArgs e) {
            // The six boxes are checked in order with &&, so only the first failing box shows its
            // message and takes focus.
            if (CheckTextBox(logoText, "请正确输入品牌名！", "投影机参数错误") && CheckTextBox(typeText, "请正确输入投影机型号！", "投影机参数错误") && CheckTextBox(CCDText, "请正确输入投影机CCD尺寸！", "投影机参数错误") && CheckTextBox(brightnessText, "请正确输入投影机亮度！", "投影机参数错误") && CheckTextBox(topWidthText, "请正确输入投影机宽度！", "投影机参数错误") && CheckTextBox(topHeightText, "请正确输入投影机长度！", "投影机参数错误")) {
                // The text is empty when no lens entry is chosen, including when the lens
                // catalogue has no entries.
                if (this.defaultLensTypeComboBox.Text == "") {
                    MessageBox.Show("请选择正确的投影机默认镜头，如没有镜头数据请按右边\"编辑镜头数据库\"按钮添加镜头", "镜头参数错误");
                    return;
                }
                // 检查是否是分辨率为空
                bool isHasResolution = false;
                // Every child of resolutionGrid is taken as a CheckBox. At least one must be
                // checked, or nothing is written.
                for (int i = 0; i < this.resolutionGrid.Children.Count; i++) {
                    CheckBox selectedCheckBox = this.resolutionGrid.Children[i] as CheckBox;
                    if (selectedCheckBox.IsChecked == true) {
                        isHasResolution = true;
                    }
                }
                if (!isHasResolution) {
                    // 提示框，就是点击的时候出现的那个框
                    MessageBox.Show("请选择投影机分辨率！", "投影机参数错误");
                    return;
                }
                bool hasThisItem = false;
                // Duplicates are detected from the list strings, not from the XML. On Yes, the
                // existing element is reused and rewritten instead of a second one being created.
                if (projectorListBox.Items.Contains(this.logoText.Text + " " + this.typeText.Text)) {
                    // 提示框，就是点击的时候出现的那个框
                    MessageBoxResult result = MessageBox.Show("投影机数据库中已有该投影机品牌型号，是否覆盖？", "投影机参数入库", MessageBoxButton.YesNo);
                    if (result == MessageBoxResult.Yes) {
                        hasThisItem = true;
                    }
                    else {
                        return;
                    }
                }
                else {
                    // A new entry is added to the list before the XML is changed.
                    projectorListBox.Items.Add(this.logoText.Text + " " + this.typeText.Text);
                }
                XmlNodeList root = xmlDoc.SelectSingleNode("投影方案设计").ChildNodes;
                foreach (XmlNode pd in root) {
                    XmlElement el = (XmlElement)pd;
                    if (el.Name == "投影机") {
                        XmlElement newProjector = null;
                        if (hasThisItem) {
                            XmlNodeList projectorNodeList = el.ChildNodes;
                            foreach (XmlNode x in projectorNodeList) {
                                XmlElement line = (XmlElement)x;
                                if (line.Name == this.logoText.Text && line.GetAttribute("型号") == this.typeText.Text) {
                                    newProjector = line;
                                    break;
                                }
                            }
                            // A listed projector that this container does not hold is looked for
                            // in the next 投影机 container.
                            if (newProjector == null) {
                                continue;
                            }
                        }
                        else {
                            // The brand text itself becomes the element name, so it has to be a
                            // valid XML name or CreateElement throws. The logo input filter keeps
                            // the brand to Chinese and Latin letters.
                            newProjector = xmlDoc.CreateElement(logoText.Text);
                        }
                        // Every attribute is rewritten from the form, so an overwrite replaces all
                        // stored values.
                        newProjector.SetAttribute("型号", this.typeText.Text);
                        // 设置参数
                        newProjector.SetAttribute("宽", this.topWidthText.Text);
                        newProjector.SetAttribute("长", this.topHeightText.Text);
                        newProjector.SetAttribute("CCD尺寸", this.CCDText.Text);
                        newProjector.SetAttribute("亮度", this.brightnessText.Text);
                        newProjector.SetAttribute("默认镜头型号", this.defaultLensTypeComboBox.Text);
                        // 先移除对应的子节点
                        XmlNodeList xnl = newProjector.ChildNodes;
                        if (xnl.Count != 0) {
                            // The count is taken once and Item(0) is removed each time, because
                            // ChildNodes is live and shrinks after each removal. For example,
                            // three resolution children give three removals of the first child.
                            int nodeCount = xnl.Count;
                            for (int j = 0; j < nodeCount; j++) {
                                // 移除投影机里的分辨率,因为后面要添加新的
                                newProjector.RemoveChild(xnl.Item(0));
                            }
                        }
                        // 设置分辨率
                        foreach (CheckBox selectedCheckBox in resolutionGrid.Children) {
                            if (selectedCheckBox.IsChecked == true) {
                                // Both the element name and the inner text of each checked
                                // resolution come from reso, given the check box's Content as a
                                // string.
                                XmlElement resolution = xmlDoc.CreateElement(reso.getFormatedResolutionName(selectedCheckBox.Content as string));
                                resolution.InnerText = reso.getFormatedResolutionArgs(selectedCheckBox.Content as string);
                                newProjector.AppendChild(resolution);
                            }
                        }
                        // For a new element this inserts it. For a reused one, appending a node
                        // that is already in the tree moves it to the end of the 投影机 container.
                        el.AppendChild(newProjector);
                        // Stops after the first 投影机 container (when overwriting, the first that
                        // holds the projector), so only that one is ever written to.
                        break;
                    }
                }
                string AppPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                AppPath += "投影方案设计.xml";
                xmlDoc.Save(AppPath);
            }
        }

        // 获取已入库的投影机品牌
        private string getFormatedProjectorName(string str) {
            // Splits a list entry on spaces and returns the part before the first space, so "Foo
            // X1" gives "Foo".
            string[] tmp = str.Split(' ');
            return tmp[0];
        }

        // 获取已入库的投影机型号
        private string getFormatedProjectorArgs(string str) {
            // Splitting into at most two parts keeps spaces inside the model: "Foo X 100" gives
            // "X 100". An entry with no space throws IndexOutOfRangeException.
            string[] tmp = str.Split(new char[] { ' ' }, 2);
            return tmp[1];
        }

        // 获取分辨率宽度
        private string getFormatedResolutionArgsWidth(string str) {
            // Splits on the multiplication sign, so "1024×768" gives a width of "1024".
            string[] tmp = str.Split('×');
            return tmp[0];
        }

        // 获取分辨率高度
        private string getFormatedResolutionArgsHeight(string str) {
            string[] tmp = str.Split('×');
            // Uses the same split and returns the second part, so "1024×768" gives "768".
            return tmp[1];
        }

        /// <summary>
        /// 显示xml数据已入库的投影机数据
        /// </summary>
        private void OnProjectorListBoxSelectionChanged(object sender, SelectionChangedEventArgs e) {
            // The selection is null after the list is cleared or an entry is removed, and there is
            // nothing to load then.
            if (this.projectorListBox.SelectedItem == null) {
                return;
            }
            // 清空分辨率checkBox
            foreach (CheckBox selectedCheckBox in resolutionGrid.Children) {
                selectedCheckBox.IsChecked = false;
            }
            string selectedProjectorName = getFormatedProjectorName(this.projectorListBox.SelectedItem.ToString());
            string selectedProjectorArgs = getFormatedProjectorArgs(this.projectorListBox.SelectedItem.ToString());
            XmlNodeList root = xmlDoc.SelectSingleNode("投影方案设计").ChildNodes;
            foreach (XmlNode pd in root) {
                XmlElement el = (XmlElement)pd;
                if (el.Name == "投影机") {
                    XmlNodeList projectorNodeList = el.ChildNodes;
                    foreach (XmlNode x in projectorNodeList) {
                        XmlElement line = (XmlElement)x;
                        if (line.Name == selectedProjectorName && line.GetAttribute("型号") == selectedProjectorArgs) {
                            this.logoText.Text = line.Name;
                            this.typeText.Text = line.GetAttribute("型号");
                            this.topWidthText.Text = line.GetAttribute("宽");
                            this.topHeightText.Text = line.GetAttribute("长");
                            this.CCDText.Text = line.GetAttribute("CCD尺寸");
                            this.brightnessText.Text = line.GetAttribute("亮度");
                            // The stored 默认镜头型号 must equal a combo entry string exactly. If it
                            // doesn't, the combo keeps its previous selection and a warning is
                            // shown.
                            if (defaultLensTypeComboBox.Items.Contains(line.GetAttribute("默认镜头型号"))) {
                                defaultLensTypeComboBox.SelectedIndex = defaultLensTypeComboBox.Items.IndexOf(line.GetAttribute("默认镜头型号"));
                            }
                            else {
                                MessageBox.Show("镜头数据库中没有与次投影机匹配的型号！\n请编辑镜头数据库增加此型号或为投影机重新选择默认镜头型号。", "镜头参数错误");
                            }

                            XmlNodeList xnl = line.ChildNodes;
                            foreach (XmlNode xn in xnl) {
                                XmlElement line1 = (XmlElement)xn;
                                // 加载时检查分辨率是否已入库
                                foreach (CheckBox selectedCheckBox in resolutionGrid.Children) {
                                    string rn = null;
                                    // "Plus" in an element name is turned into "+" before
                                    // comparing with the check box text, so a child named XPlus is
                                    // looked for as X+.
                                    try { rn = line1.Name.Replace("Plus", "+"); } catch { rn = line1.Name; }
                                    // Both the name and the inner text must occur somewhere in the
                                    // check box Content. The first box that matches is checked,
                                    // and the search moves on to the next child.
                                    if (selectedCheckBox.Content.ToString().Contains(rn) && selectedCheckBox.Content.ToString().Contains(line1.InnerText))
                                    {
                                        selectedCheckBox.IsChecked = true;
                                        break;
                                    }
                                }
                            }
                            // Stops after the first matching projector. The outer break ends the
                            // search after the first 投影机 container, whether or not a match was
                            // found.
                            break;
                        }
                    }
                    break;
                }
            }
        }
        
        // 打开之前录入的自定义Xml数据
        private void openXml() {
            // Replaces xmlDoc with a fresh document loaded from 投影方案设计.xml in the application base
            // directory.
            string AppPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            AppPath += "投影方案设计.xml";
            xmlDoc = new XmlDocument();
            // A missing file is created with an empty 投影方案设计 root, which is the element
            // InitializeControl and the handlers look up.
            if (!File.Exists(AppPath)) {
                StreamWriter sw = File.CreateText(AppPath);
                sw.Write("<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n<投影方案设计>\n</投影方案设计>");
                sw.Close();
            }
            try {
                xmlDoc.Load(AppPath);
            }
            catch (Exception e) {
                // Load errors are only shown; xmlDoc is then left as an empty document with no
                // root.
                MessageBox.Show(e.ToString());
            }
        }

        // 检查投影机必填选项
        private bool CheckTextBox(TextBox check, string sError, string sErrorCaption) {
            string myText = check.Text;
            // Empty, "0", "0." and any text still starting with the 请输入 placeholder all count as
            // not filled. "0." is what the numeric filter produces when 0 is typed into an empty
            // box.
            if (myText == "" || myText == "0" || myText == "0." || myText.Length >= 3 && myText.Substring(0, 3) == "请输入") {
                // 显示提示框对话框
                MessageBox.Show(sError, sErrorCaption);
                check.Focus();
                check.SelectAll();
                return false;
            }
            return true;
        }

        private void OnExitButtonClick(object sender, RoutedEventArgs e) {
            this.Close();
        }

        private void OnTextBoxPreviewTextInput(object sender, TextCompositionEventArgs e) {
            // Numeric filter for the CCD size, brightness, width and height boxes. tmpString is
            // built as the text the box would hold after this key, and the key is blocked if that
            // text fails the checks below.
            string tmpString = ((TextBox)e.Source).Text;
            // Text starting with 请输入 is the XAML placeholder and is wiped before the first real
            // character.
            if (tmpString.Length >= 3 && tmpString.Substring(0, 3) == "请输入") {
                ((TextBox)e.Source).Text = "";
                tmpString = ((TextBox)e.Source).Text; 
            }
            // A leading 0 becomes "0." with the key consumed and the caret moved to the end, so
            // values starting with 0 are entered as decimals.
            if (e.Text == "0" && tmpString.Length == 0) {
                ((TextBox)e.Source).Text = "0." ;
                tmpString = ((TextBox)e.Source).Text;
                e.Handled = true;
                ((TextBox)e.Source).SelectionStart = int.MaxValue;
            }
            else if (e.Text == ".") {
                // A second dot is swallowed. In this branch tmpString stays the old text, so
                // typing "." into an empty box tests "", which fails every pattern below and
                // clears the box.
                if (tmpString.Contains(".")) {
                    e.Handled = true;
                }
            }
            else {
                tmpString = ((TextBox)e.Source).Text + e.Text;
            }
            // The patterns are anchored only at the end, so only the trailing characters decide;
            // "12" and "1.5" both pass.
            if (!Regex.IsMatch(tmpString, "[0-9.]+$")) {
                // If the text ends in Chinese or full-width punctuation, one character before the
                // caret is removed and the caret is sent to the end. Text ending in Latin letters
                // is left as it was, and anything else empties the box.
                if (Regex.IsMatch(tmpString, "[\u4e00-\u9fa5，。？：；‘’！“”—……、【】《》（）！￥×÷²]+$")) {
                    if (((TextBox)e.Source).SelectionStart > 0) {
                        ((TextBox)e.Source).Text = ((TextBox)e.Source).Text.Remove(((TextBox)e.Source).SelectionStart - 1, 1);
                    }
                    ((TextBox)e.Source).SelectionStart = ((TextBox)e.Source).Text.Length;
                }
                else if (!Regex.IsMatch(tmpString, "[A-Za-z]+$")) {
                    ((TextBox)e.Source).Text = "";
                }
                // In every failing case the key itself is blocked.
                e.Handled = true;
            }
            base.OnPreviewTextInput(e);
        }

        private void OnLogoTextBoxPreviewTextInput(object sender, TextCompositionEventArgs e) {
            // Brand filter: after the placeholder is cleared, the text plus the typed key must end
            // in Chinese or Latin letters.
            string tmpString = ((TextBox)e.Source).Text;
            if (tmpString.Length >= 3 && tmpString.Substring(0, 3) == "请输入") {
                ((TextBox)e.Source).Text = "";
                tmpString = ((TextBox)e.Source).Text;
            }
            tmpString = ((TextBox)e.Source).Text + e.Text;
            if (!Regex.IsMatch(tmpString, "[\u4e00-\u9fa5A-Za-z]+$")) {
                // Both branches show the same message and block the key. Text ending in listed
                // punctuation loses one character before the caret; anything else, such as a
                // digit, empties the box.
                if (Regex.IsMatch(tmpString, "[，。？：；‘’！“”—……、【】《》（）！￥×÷²]$")) {
                    MessageBox.Show("不能输入特殊符号或数字，请输入中文或者英文。", "输入错误");
                    e.Handled = true;
                    if (((TextBox)e.Source).SelectionStart > 0) {
                        ((TextBox)e.Source).Text = ((TextBox)e.Source).Text.Remove(((TextBox)e.Source).SelectionStart - 1, 1);
                    }
                    ((TextBox)e.Source).SelectionStart = ((TextBox)e.Source).Text.Length;
                }
                else {
                    MessageBox.Show("不能输入特殊符号或数字，请输入中文或者英文。", "输入错误");
                    e.Handled = true;
                    ((TextBox)e.Source).Text = "";
                }
            }
            base.OnPreviewTextInput(e);
        }

        private void OnTypeTextPreviewTextInput(object sender, TextCompositionEventArgs e) {
            string tmpString = ((TextBox)e.Source).Text;
            if (tmpString.Length >= 3 && tmpString.Substring(0, 3) == "请输入") {
                ((TextBox)e.Source).Text = "";
                tmpString = ((TextBox)e.Source).Text;
            }
            // Model filter: the text plus the key must not end in =, {, }, [, ], 【 or 】. Typing
            // any of them shows a message and empties the box.
            tmpString = ((TextBox)e.Source).Text + e.Text;
            if (!Regex.IsMatch(tmpString, "[^={}\\[\\]【】]+$")) {
                MessageBox.Show("不能输入特殊符号\"=\"、\"{\"、\"}\"、\"[\"、\"]\"，请输入中文、英文、数字和基本符号。", "输入错误");
                e.Handled = true;
                ((TextBox)e.Source).Text = "";
            }
            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// Clicking a box selects all of its text and switches it to black on white while it is
        /// being edited.
        /// </summary>
        private void OnTextPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            ((TextBox)e.Source).SelectAll();
            ((TextBox)e.Source).Foreground = Brushes.Black;
            ((TextBox)e.Source).Background = Brushes.White;
            base.OnPreviewMouseLeftButtonUp(e);
        }

        /// <summary>
        /// Leaving a box switches it back to white on black.
        /// </summary>
        private void OnTextLostFocus(object sender, RoutedEventArgs e) {
            ((TextBox)e.Source).Foreground = Brushes.White;
            ((TextBox)e.Source).Background = Brushes.Black;
            base.OnLostFocus(e);
        }
    }
}
