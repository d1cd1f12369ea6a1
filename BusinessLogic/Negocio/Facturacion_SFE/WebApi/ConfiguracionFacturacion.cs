using System;
using System.IO;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.FileProviders;

namespace BusinessLogic.Negocio.Facturacion_SFE.WebApi
{
    /// <summary>
    /// Lo que los gestores de FacturacionGestor reciben del programa: la configuración leída del
    /// appsettings.json que acompaña al ejecutable, y la carpeta wwwroot (esquemas Xsd\ y llaves Cert\).
    /// </summary>
    public static class ConfiguracionFacturacion
    {
        public static readonly IConfiguration Configuracion = new ConfigurationBuilder()
            .SetBasePath(AppDomain.CurrentDomain.BaseDirectory)
            .AddJsonFile("appsettings.json", false)
            .Build();

        public static readonly IHostingEnvironment Entorno = new EntornoPrograma();

        private class EntornoPrograma : IHostingEnvironment
        {
            public string EnvironmentName { get; set; } = "Production";
            public string ApplicationName { get; set; } = "VelleLio";
            public string WebRootPath { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wwwroot");
            public IFileProvider WebRootFileProvider { get; set; }
            public string ContentRootPath { get; set; } = AppDomain.CurrentDomain.BaseDirectory;
            public IFileProvider ContentRootFileProvider { get; set; }
        }
    }
}
