// Stand-in for the SSIS runtime (Microsoft.SqlServer.Dts.Runtime.Application, PackageInfos,
// PackageInfo). There is no Integration Services server here: the packages a server holds in a
// folder are the .dtsx files in <VELLELIO_SSIS>/<server>/<folder>/ (the setting VELLELIO_SSIS
// names the base folder; the default instance "" uses <VELLELIO_SSIS>/<folder>/). With no such
// folder the server holds no packages. Sub-folders are listed too, as the server lists its
// folders ("Maintenance Plans", "Data Collector") among the packages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.SqlServer.Dts.Runtime
{
    public class Application
    {
        public PackageInfos GetDtsServerPackageInfos(string sPackageFolder, string sServerName)
        {
            var paquetes = new List<PackageInfo>();
            string baseSsis = Environment.GetEnvironmentVariable("VELLELIO_SSIS");
            if (!string.IsNullOrEmpty(baseSsis))
            {
                string carpeta = Path.Combine(baseSsis, sServerName ?? "", sPackageFolder ?? "");
                if (Directory.Exists(carpeta))
                {
                    foreach (string archivo in Directory.GetFiles(carpeta, "*.dtsx").OrderBy(a => a, StringComparer.Ordinal))
                        paquetes.Add(new PackageInfo(Path.GetFileNameWithoutExtension(archivo)));
                    foreach (string sub in Directory.GetDirectories(carpeta).OrderBy(a => a, StringComparer.Ordinal))
                        paquetes.Add(new PackageInfo(Path.GetFileName(sub)));
                }
            }
            return new PackageInfos(paquetes);
        }
    }

    public class PackageInfos : IEnumerable
    {
        private readonly List<PackageInfo> paquetes;

        internal PackageInfos(List<PackageInfo> paquetes)
        {
            this.paquetes = paquetes;
        }

        public int Count => paquetes.Count;

        public IEnumerator GetEnumerator()
        {
            return paquetes.GetEnumerator();
        }
    }

    public class PackageInfo
    {
        internal PackageInfo(string nombre)
        {
            Name = nombre;
        }

        public string Name { get; }
    }
}
