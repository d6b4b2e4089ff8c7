using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using JSON.GTA.Logistics;

namespace JSON.GTA
{
    /// <summary>
    /// A carrier plug-in as the start found it, with the carrier company it serves and how to make it.
    /// </summary>
    public class LogisticsPlugin
    {
        private readonly Func<object> make;

        public LogisticsPlugin(LogisticsCompany company, Func<object> make)
        {
            Company = company;
            this.make = make;
        }

        public LogisticsCompany Company { get; private set; }

        /// <summary>
        /// Makes the plug-in's class for this company: ILogistics2, and ILogistics4 or ILogistics5 where it
        /// implements them. Several plug-ins keep their company, address and account in statics that the
        /// constructor sets, so it is made when the seller uses the company, and the last one made serves.
        /// </summary>
        public object Make()
        {
            return make();
        }
    }

    /// <summary>
    /// Loads every JSON.GTA.Logistics.*.dll in a folder and finds each class there that implements
    /// ILogistics2, ILogistics4 or ILogistics5. A class whose constructor takes a LogisticsCompany is
    /// listed once for each company it serves: those listed in appSettings "Logistics:&lt;plug-in&gt;"
    /// (comma-separated), else the company named like the plug-in; it is made for that company when used.
    /// Further string arguments (a carrier system's service address) come from "Logistics:&lt;company&gt;:Uri".
    /// A class that takes no company is made once here to read its company.
    /// </summary>
    public static class LogisticsPlugins
    {
        private const string Prefix = "JSON.GTA.Logistics.";

        public static List<LogisticsPlugin> Load(string folder, List<string> errors)
        {
            var plugins = new List<LogisticsPlugin>();
            foreach (var file in Directory.GetFiles(folder, Prefix + "*.dll").OrderBy(f => f))
            {
                var name = Path.GetFileNameWithoutExtension(file).Substring(Prefix.Length);
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                catch (Exception e)
                {
                    errors.Add(name + ": " + e.Message);
                    continue;
                }
                foreach (var type in types.Where(IsCarrier))
                {
                    var companies = Companies(name, type).ToList();
                    if (companies.Count == 0)
                    {
                        errors.Add(type.FullName + ": no carrier company, list them in appSettings Logistics:" + name);
                    }
                    foreach (var company in companies)
                    {
                        try
                        {
                            plugins.Add(Create(type, company));
                        }
                        catch (Exception e)
                        {
                            errors.Add(type.FullName + " (" + company + "): " + (e.InnerException ?? e).Message);
                        }
                    }
                }
            }
            return plugins;
        }

        private static bool IsCarrier(Type type)
        {
            try
            {
                return type.IsClass && !type.IsAbstract
                    && (typeof(ILogistics2).IsAssignableFrom(type) || typeof(ILogistics4).IsAssignableFrom(type) || typeof(ILogistics5).IsAssignableFrom(type));
            }
            catch (TypeLoadException)
            {
                // A class whose base type cannot be loaded here (a window without its UI library) is no carrier.
                return false;
            }
        }

        /// <summary>
        /// The companies to create the class for; None for a class that takes no company.
        /// </summary>
        private static IEnumerable<LogisticsCompany> Companies(string name, Type type)
        {
            if (!Constructors(type).Any(c => c.GetParameters().Length > 0))
            {
                return new[] { LogisticsCompany.None };
            }
            var listed = ConfigurationManager.AppSettings["Logistics:" + name] ?? name;
            var companies = new List<LogisticsCompany>();
            foreach (var item in listed.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                LogisticsCompany company;
                if (Enum.TryParse(item.Trim(), out company))
                {
                    companies.Add(company);
                }
            }
            return companies;
        }

        private static ConstructorInfo[] Constructors(Type type)
        {
            return type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        private static LogisticsPlugin Create(Type type, LogisticsCompany company)
        {
            if (company == LogisticsCompany.None)
            {
                var withCompany = Activator.CreateInstance(type, true) as ILogistics2;
                return new LogisticsPlugin(withCompany != null ? withCompany.Company : company, () => Activator.CreateInstance(type, true));
            }
            var constructor = Constructors(type)
                .Where(c => c.GetParameters().Length > 0 && c.GetParameters()[0].ParameterType == typeof(LogisticsCompany))
                .OrderBy(c => c.GetParameters().Length).First();
            var args = constructor.GetParameters().Select((p, i) => i == 0 ? company
                : (object)(ConfigurationManager.AppSettings["Logistics:" + company + ":Uri"] ?? string.Empty)).ToArray();
            return new LogisticsPlugin(company, () => constructor.Invoke(args));
        }
    }
}
