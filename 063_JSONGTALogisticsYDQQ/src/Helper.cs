/*
 * Static helpers for the YDQQ plug-in: where its service and config files live, and how its stored
 * accounts are read, written and removed. Accounts sit in a plain-text file, four lines per
 * account (name, password, token, open flag), which GetAccounts parses and WriteAccounts and the
 * order dialog rewrite. Token picks the account flagged open for API calls, and VerifyLogin falls
 * back to the login window when the view model has no accounts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.YDQQ
{
	internal static class Helper
	{
		public static readonly string ConfigPath;

		static Helper()
		{
			// A "YDQQ" folder next to the executing assembly, not the config folder that
			// GetConfigPath builds.
			ConfigPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "YDQQ");
		}

		public static string GetServiceUri()
		{
			// appSettings "YDQQ:Host" (ending in "/") points the plug-in at another address.
			var host = System.Configuration.ConfigurationManager.AppSettings["YDQQ:Host"];
			return string.IsNullOrEmpty(host) ? "http://packetapi.epsglobe.net/customer/" : host;
		}

		public static bool VerifyLogin(ViewModel _viewModel)
		{
			if (_viewModel != null && _viewModel.Accounts != null && _viewModel.Accounts.Count > 0)
			{
				return true;
			}
			// With no loaded accounts the login window decides the result.
			return LoginWindow.Login(_viewModel, null);
		}

		internal static string Token()
		{
			// The first account flagged open supplies the token, trimmed; a missing or blank token
			// throws with a message for the user.
			string token = GetAccounts().FirstOrDefault((YWType o) => o.IsOpen)?.AccountToken.Trim();
			if (string.IsNullOrWhiteSpace(token))
			{
				throw new Exception("请填写账号");
			}
			return token;
		}

		public static ObservableCollection<YWType> GetAccounts()
		{
			string[] lines = LogisticsClientHelper.Read(LogisticsCompany.YDQQ);
			List<YWType> list = new List<YWType>();
			if (lines != null && lines.Length >= 2)
			{
				// Only complete four-line groups are read, so 8 lines give two accounts and 6
				// lines give one; any trailing partial group is ignored.
				for (int i = 0; i < lines.Length / 4; i++)
				{
					list.Add(new YWType(lines[i * 4], lines[i * 4 + 1], lines[i * 4 + 2], bool.Parse(lines[i * 4 + 3])));
				}
			}
			List<YWType> distinct = new List<YWType>();
			foreach (YWType item in list)
			{
				if (distinct == null || distinct.Count == 0)
				{
					distinct.Add(item);
				}
				else if (distinct.FirstOrDefault((YWType t) => t.AccountName == item.AccountName && t.AccountPwd == item.AccountPwd) == null)
				{
					distinct.Add(item);
				}
			}
			return new ObservableCollection<YWType>(distinct);
		}

		public static void WriteAccounts(LogisticsCompany company, bool isAdd, params string[] datas)
		{
			string configPath = GetConfigPath(company);
			if (File.Exists(configPath))
			{
				List<string> list = new List<string>();
				foreach (YWType account in GetAccounts())
				{
					// The account whose name equals datas[0] takes the new password and token and
					// becomes the open one; all others are marked closed. When isAdd is set, datas
					// must hold four entries, appended as a new account.
					if (datas != null && account.AccountName == datas[0])
					{
						list.Add(datas[0]);
						list.Add(datas[1]);
						list.Add(datas[2]);
						list.Add("true");
					}
					else
					{
						list.Add(account.AccountName);
						list.Add(account.AccountPwd);
						list.Add(account.AccountToken);
						list.Add("false");
					}
				}
				if (isAdd)
				{
					list.Add(datas[0]);
					list.Add(datas[1]);
					list.Add(datas[2]);
					list.Add(datas[3]);
				}
				File.WriteAllLines(configPath, list);
			}
			else
			{
				// With no file yet, datas is written as-is, one line per entry.
				File.WriteAllLines(configPath, datas);
			}
		}

		public static bool DeleteFile()
		{
			try
			{
				File.Delete(GetConfigPath(LogisticsCompany.YDQQ));
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static void Open(string fileName)
		{
			if (MessageBoxHelper.ConfirmYesNo("是否打开当前文档？", null))
			{
				try
				{
					Process.Start(fileName);
				}
				catch
				{
					MessageBoxHelper.ShowMessage(string.Format("无法打开文件：{0}，请检查是否安装相关软件", fileName));
				}
			}
		}

		public static string GetConfigPath(LogisticsCompany company)
		{
			string folder = Path.Combine(AppUtility.ExecPath, "Logistics", "Config");
			if (!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
			// The enum name forms the file name, e.g. YDQQ.config under the executable's
			// Logistics\Config folder, which is created when missing.
			return Path.Combine(folder, string.Concat(company, ".config"));
		}
	}
}
