/*
 * Edits a per-country freight table whose rows come from a single-row edit dialog or from the
 * first sheet of an Excel file. Every new row passes through FreightDataConvetr, which looks the
 * country up in a country table and then appends the row, overwrites a duplicate, or rejects it; a
 * duplicate is the same country code with the same start and end weight. The country table sits in
 * a static field that is loaded once and shared by every window. Saving runs the view model's Save
 * through ThreadProxy, and DefaultCallBack clears the wait state and closes the window when the
 * result is true.
 */
using JSON.GTA.Entity.LogisticsRule;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.LogisticsNew.ViewModel;
using JSON.GTA.Utilities;
using Microsoft.Win32;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using JSON.GTA.BLL;

namespace JSON.GTA.LogisticsNew.Views
{
    public partial class CustomFreight : BaseWindow
    {
        private CustomFreightViewModel _viewModel;
        /// <summary>
        /// Static: the first window to be constructed loads the country table, and every later
        /// window reuses it.
        /// </summary>
        private static CountryCodeBll _datas;
        public CustomFreight(LogisticsFreightModel datas = null)
        {
            InitializeComponent();
            if (_datas == null)
            {
                _datas = CountryCodeBll.EnsureInstance();
            }
            // A model with MemberId 0 is shown read-only: _ccc's width is zeroed, the name cannot
            // be edited, and the add, import and save buttons are hidden.
            if (datas != null && datas.MemberId == 0)
            {
                _ccc.Width = 0;
                _name.IsReadOnly = true;
                AddFreight.Visibility = Visibility.Collapsed;
                ImportExcel.Visibility = Visibility.Collapsed;
                btnSave.Visibility = Visibility.Collapsed;
            }
            DataContext = _viewModel = new CustomFreightViewModel(datas);
        }

        private void EditItem_Click(object sender, RoutedEventArgs e)
        {
            // The row bound to the clicked link is handed to the dialog, and the ShowDialog result
            // is not used here.
            var f = new FreightEdit((sender as Hyperlink).Tag as LogisticsFreightItemModel);
            f.ShowDialog();
        }

        private void AddFreight_Click(object sender, RoutedEventArgs e)
        {
            var f = new FreightEdit();
            if (f.ShowDialog() == true)
            {
                // Only a confirmed dialog adds data, and isRepele is left false, so a duplicate
                // row is refused with a message.
                FreightDataConvetr(f.FreightData);
            }
        }

        /// <summary>
        /// Rows whose country matches nothing in the country table are dropped without a message.
        /// For example, a row with country "美国" and weights 0–500 is matched by CnName and
        /// normalized to that country's Code. If a 0–500 row with that Code already exists, its
        /// values are overwritten when isRepele is true; otherwise the message is shown and nothing
        /// changes.
        /// </summary>
        private void FreightDataConvetr(LogisticsFreightItemModel d, bool isRepele = false)
        {
            // "UK" is rewritten to "GB" before the lookup: the country table has Britain under its
            // ISO code GB.
            if (d.CountryCode == "UK")
            {
                d.CountryCode = "GB";
            }
            // A country is matched by either its Code or its CnName, so imported sheets can give
            // the Chinese name, and the first match in the table wins.
            var countryInfo = _datas.CountryCodes.FirstOrDefault(
                    c => c.Code == d.CountryCode || c.CnName == d.CountryCode);
            if (countryInfo != null)
            {
                // The duplicate check uses the normalized Code rather than the raw input, so a row
                // given by name still collides with a stored row given by code; -1 means no
                // duplicate.
                int repeleIndex = this._viewModel.FreightDatas.IndexOf(t => t.CountryCode == countryInfo.Code 
                    && t.StartWeight == d.StartWeight && t.EndWeight == d.EndWeight);
                if (repeleIndex == -1)
                {
                    if (countryInfo != null)
                    {
                        // The stored country is rewritten to the table's Code before adding, so
                        // later duplicate checks compare codes with codes.
                        d.CountryCode = countryInfo.Code;
                        this._viewModel.FreightDatas.AddForThread(d);
                    }
                }
                else
                {
                    if (isRepele)
                    {
                        // The existing row object is updated field by field rather than replaced,
                        // so it keeps its position in the list. Country, start weight and end
                        // weight already match, so only the rate fields actually change.
                        this._viewModel.FreightDatas[repeleIndex].CountryCode = countryInfo.Code;
                        this._viewModel.FreightDatas[repeleIndex].ContinueWeight = d.ContinueWeight;
                        this._viewModel.FreightDatas[repeleIndex].ContinueWeightFreight = d.ContinueWeightFreight;
                        this._viewModel.FreightDatas[repeleIndex].StartWeight = d.StartWeight;
                        this._viewModel.FreightDatas[repeleIndex].EndWeight = d.EndWeight;
                        this._viewModel.FreightDatas[repeleIndex].OneWeight = d.OneWeight;
                        this._viewModel.FreightDatas[repeleIndex].OneWeightFreight = d.OneWeightFreight;
                        this._viewModel.FreightDatas[repeleIndex].RegisteredFreight = d.RegisteredFreight;
                    }
                    else
                    {
                         MessageBoxHelper.ShowMessage("添加失败,国家/开始重量/结束重量重复,请修改后重新提交!");
                    }
                }
            }
        }

        private void ImportExcel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The wait flag is raised before the file dialog and cleared after the try/catch,
                // so it is reset even when reading the file throws.
                _viewModel.IsWaiting = true;
                var openFile = new OpenFileDialog();
                openFile.Filter = "Excel 2003文件(*.xls)|*.xls|Excel 2007文件(*.xlsx)|*.xlsx";
                openFile.FilterIndex = 1;
                if (openFile.ShowDialog() == true)
                {
                    HSSFWorkbook xwork2003 = null;
                    XSSFWorkbook xwork2007 = null;
                    // The file is first read with the .xls reader, and any exception switches to
                    // the .xlsx reader. If that reader throws as well, the outer catch shows the
                    // error.
                    try
                    {
                        xwork2003 = JSON.GTA.Utilities.ExcelHelper.ReadTemplateWorkbook(openFile.FileName);
                    }
                    catch (Exception)
                    {
                        xwork2007 = JSON.GTA.Utilities.ExcelHelper.ReadTemplateWorkbookTall(openFile.FileName);
                    }
                    var items = new List<LogisticsFreightItemModel>();
                    if (xwork2003 != null)
                    {
                        items = GetSheet(xwork2003.GetSheetAt(0));
                    }
                    else if (xwork2007 != null)
                    {
                        items = GetSheet(xwork2007.GetSheetAt(0));
                    }
                    if (items.Any())
                    {
                        // The overwrite question is asked once per import, and the answer applies
                        // to every row in the file.
                        var repeleHandle = MessageBoxHelper.ConfirmYesNo("导入数据中,国家、开始重量、结束重量 一致时是否覆盖");
                        foreach (var d in items)
                        {
                            // Rows are processed in sheet order, so a duplicate within the same
                            // file also collides with an earlier row. With overwrite on, the last
                            // such row wins; otherwise a message appears for each duplicate.
                            FreightDataConvetr(d, repeleHandle);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
            }
            _viewModel.IsWaiting = false;
        }


        /// <summary>
        /// Row 0 is the header and must have at least 8 cells. Columns 0–7 are read by fixed
        /// position, and each is used only if its header text contains the expected keyword. Data
        /// rows run from 1 to LastRowNum inclusive, and rows that are missing, have at most one
        /// cell, or have a blank country are skipped. Cells of the wrong type leave the field at
        /// its default.
        /// </summary>
        private List<LogisticsFreightItemModel> GetSheet(NPOI.SS.UserModel.ISheet sheet)
        {
            var list = new List<LogisticsFreightItemModel>();
            var templateHead = new List<string>();
            var head = sheet.GetRow(0);
            if (head.Cells.Count < 8)
            {
                throw new Exception("Excel列数缺失,至少包含8列");
            }
            for (var ii = 0; ii < head.Cells.Count; ii++)
            {
                templateHead.Add(GetCellValue(head.GetCell(ii)));
            }
            for (var i = 1; i <= sheet.LastRowNum; i++)
            {
                var row = sheet.GetRow(i);
                if (row != null && row.Cells.Count > 1)
                {
                    var item = new LogisticsFreightItemModel();
                    if (templateHead[0].Contains("国家"))
                    {
                        item.CountryCode = GetCellValue(row.GetCell(0));
                    }
                    if (templateHead[1].Contains("开始重量"))
                    {
                        if (row.GetCell(1) != null && row.GetCell(1).CellType == NPOI.SS.UserModel.CellType.Numeric)
                        {
                            // The cast to int truncates weights, so 2.7 in the sheet becomes 2.
                            item.StartWeight = (int)row.GetCell(1).NumericCellValue;
                        }
                    }
                    if (templateHead[2].Contains("结束重量"))
                    {
                        if (row.GetCell(2) != null && row.GetCell(2).CellType == NPOI.SS.UserModel.CellType.Numeric)
                        {
                            item.EndWeight = (int)row.GetCell(2).NumericCellValue;
                        }
                    }
                    if (templateHead[3].Contains("首重"))
                    {
                        if (row.GetCell(3) != null && row.GetCell(3).CellType == NPOI.SS.UserModel.CellType.Numeric)
                        {
                            item.OneWeight = (int)row.GetCell(3).NumericCellValue;
                        }
                    }
                    if (templateHead[4].Contains("运费"))
                    {
                        if (row.GetCell(4) != null && row.GetCell(4).CellType == NPOI.SS.UserModel.CellType.Numeric)
                        {
                            item.OneWeightFreight = row.GetCell(4).NumericCellValue;
                        }
                        else if (row.GetCell(4) != null && row.GetCell(4).CellType == NPOI.SS.UserModel.CellType.Formula)
                        {
                            item.OneWeightFreight = row.GetCell(4).NumericCellValue;
                        }
                    }
                    if (templateHead[5].Contains("续重"))
                    {
                        if (row.GetCell(5) != null && row.GetCell(5).CellType == NPOI.SS.UserModel.CellType.Numeric)
                        {
                            item.ContinueWeight = (int)row.GetCell(5).NumericCellValue;
                        }
                        else if (row.GetCell(5) != null && row.GetCell(5).CellType == NPOI.SS.UserModel.CellType.Formula)
                        {
                            item.ContinueWeight = (int)row.GetCell(5).NumericCellValue;
                        }
                    }
                    if (templateHead[6].Contains("单价"))
                    {
                        if (row.GetCell(6) != null && row.GetCell(6).CellType == NPOI.SS.UserModel.CellType.Numeric)
                        {
                            item.ContinueWeightFreight = row.GetCell(6).NumericCellValue;
                        }
                        else if (row.GetCell(6) != null && row.GetCell(6).CellType == NPOI.SS.UserModel.CellType.Formula)
                        {
                            item.ContinueWeightFreight = row.GetCell(6).NumericCellValue;
                        }
                    }
                    if (templateHead[7].Contains("挂号费"))
                    {
                        if (row.GetCell(7) != null && row.GetCell(7).CellType == NPOI.SS.UserModel.CellType.Numeric)
                        {
                            item.RegisteredFreight = row.GetCell(7).NumericCellValue;
                        }
                    }
                    // A row without a country is discarded even if its numeric columns are filled.
                    if (!string.IsNullOrWhiteSpace(item.CountryCode))
                    {
                        list.Add(item);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Only boolean, numeric and string cells produce text. Blank, formula and error cells, and
        /// any read that throws, yield an empty string; a numeric 100 becomes "100".
        /// </summary>
        private string GetCellValue(NPOI.SS.UserModel.ICell cell)
        {
            if (cell != null)
            {
                try
                {
                    switch (cell.CellType)
                    {
                        case NPOI.SS.UserModel.CellType.Boolean:
                            return cell.BooleanCellValue.ToString();
                        case NPOI.SS.UserModel.CellType.Numeric:
                            return cell.NumericCellValue.ToString();
                        case NPOI.SS.UserModel.CellType.String:
                            return cell.StringCellValue;
                    }
                }
                catch { }
            }
            return string.Empty;
        }

        private void DeleteCountrys_Click(object sender, RoutedEventArgs e)
        {
            // The selection is copied to an array first, because removing items changes
            // SelectedItems while it is being enumerated.
            foreach (LogisticsFreightItemModel item in listView.SelectedItems.OfType<LogisticsFreightItemModel>().ToArray())
            {
                this._viewModel.FreightDatas.RemoveForThread(item);
            }
        }

        private void DeleteCountry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var d = sender as Hyperlink;
                // The Tag of the clicked link is the row to remove, and any exception is shown as
                // a message.
                this._viewModel.FreightDatas.RemoveForThread(d.Tag as LogisticsFreightItemModel);
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// The template path is built once, from the executable's folder, a platform name and a
        /// settings subfolder.
        /// </summary>
        private static string CustomTemplateUrl = Path.Combine(AppUtility.ExecPath, "Platforms", ShopType.Json.ToString(), "Setting", "自定义运费模板.xlsx");

        private void DownloadCustomTemplate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var openFile = new SaveFileDialog();
                openFile.Filter = "Excel 2003文件(*.xls)|*.xls|Excel 2007文件(*.xlsx)|*.xlsx";
                if (openFile.ShowDialog() == true)
                {
                    var saveFile = openFile.FileName;
                    if (File.Exists(CustomTemplateUrl))
                    {
                        // The template file is copied byte for byte and any existing file is
                        // overwritten. Picking the .xls filter does not convert the format.
                        File.Copy(CustomTemplateUrl, saveFile, true);
                    }
                    else
                    {
                        MessageBoxHelper.ShowMessage("自定义运费模板文件缺失,请联系企业QQ客服!");
                    }
                }
            }
            catch (Exception ee)
            {
                MessageBoxHelper.ShowMessage(ee.Message);
            }
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.IsWaiting = true;
            _viewModel.WaitMessage = "正在保存数据，请稍后...";
            // Save runs off the UI thread, and DefaultCallBack handles its outcome.
            ThreadProxy.Execute<bool>(() =>
            {
                return _viewModel.Save();
            }, DefaultCallBack);
        }

        /// <summary>
        /// The wait state is always cleared. An error is shown as a message, and a true result
        /// shows success and closes the window with DialogResult true. A false result leaves the
        /// window open with no message.
        /// </summary>
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            this._viewModel.IsWaiting = false;
            this._viewModel.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            else if (result.Result is bool)
            {
                if ((bool?)result.Result == true)
                {
                    MessageBoxHelper.ShowMessage("执行成功");
                    DialogResult = true;
                }
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }


    }
}
