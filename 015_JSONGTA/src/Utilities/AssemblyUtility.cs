/*
 * Reads embedded resources, and creates objects from assemblies loaded by file path, returning
 * each object cast to a type the caller chooses.
 */
using System;
using System.Reflection;
using System.IO;

namespace JSON.GTA.Utilities
{
    /// <summary>
    /// 程序集工具类。
    /// </summary>
    public class AssemblyUtility
    {
        /// <summary>
        /// 从程序集中获取嵌入资源流。
        /// </summary>
        /// <param name="assembly">程序集。</param>
        /// <param name="fileName">资源名。</param>
        public static Stream GetFileFromAssembly(Assembly assembly, string fileName)
        {
            // Returns null when the assembly has no resource with exactly this name. The name
            // normally includes the default namespace prefix.
            return assembly.GetManifestResourceStream(fileName);
        }

        /// <summary>
        /// 动态加载程序集方式处理特定的任务。
        /// </summary>
        /// <typeparam name="T">将要加载的类型接口。</typeparam>
        /// <param name="assemblyFileName">需要动态加载的文件名。</param>
        /// <param name="typeName">程序集约定加载的类型名。</param>
        /// <param name="args">构造方法的参数集。</param>
        public static T CreateInstance<T>(string assemblyFileName, string typeName, params object[] args)
        {
            try
            {
                // Any failure below is rethrown as a single Exception that names the file and
                // keeps the original as InnerException. This covers a missing type, a constructor
                // mismatch and a failed cast to T.
                Assembly assembly = Assembly.UnsafeLoadFrom(assemblyFileName);
                Type typeInstance = assembly.GetType(typeName);
                // The constructor is chosen to match the types in args. The type name is matched
                // case-sensitively, and a name that is not found yields null, not an exception.
                object instance = assembly.CreateInstance(typeName, false, BindingFlags.CreateInstance, null, args, null, null);
                if (instance == null)
                {
                    throw new ArgumentOutOfRangeException(typeName);
                }
                return (T)instance;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("动态加载“{0}”文件出错，出错的原因：{1}。", assemblyFileName, ex.Message), ex);
            }
        }
    }
}
