/*
 * Wires the Web API: routes, a global authorization filter, the session handler, a SimpleInjector
 * container and the AutoMapper maps. The data context comes from the WeltaTra connection string
 * when one is set, otherwise from one in-memory store loaded from the file named by
 * ArquivoDeDados. Register must run before requests arrive, as Program does.
 */
using System;
using System.Configuration;
using System.IO;
using System.Web.Http;
using AutoMapper;
using IronBug.Injection;
using SimpleInjector;
using SimpleInjector.Integration.WebApi;
using WeltaTra.Banco;
using WeltaTra.Domain.Clientes;
using WeltaTra.Domain.Context;
using WeltaTra.Domain.Dto;
using WeltaTra.Domain.Empresas;
using WeltaTra.Domain.Models;
using WeltaTra.Web.Models;
using WeltaTra.Web.Services;

namespace WeltaTra.Web
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            config.MapHttpAttributeRoutes();
            config.Routes.MapHttpRoute("Default", "{controller}/{action}/{id}", new { id = RouteParameter.Optional });
            // Every action needs an authenticated principal unless marked AllowAnonymous.
            config.Filters.Add(new AuthorizeAttribute());
            // Message handlers run before the filters, so SessionHandler has set the principal by
            // the time AuthorizeAttribute checks it.
            config.MessageHandlers.Add(new SessionHandler());

            var container = new Container();
            container.Options.DefaultScopedLifestyle = new WebApiRequestLifestyle();

            var conexao = ConfigurationManager.ConnectionStrings["WeltaTra"]?.ConnectionString;
            if (string.IsNullOrEmpty(conexao))
            {
                var arquivo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["ArquivoDeDados"]);
                // Registered as a singleton, so every request reads and changes the same rows
                // until the process ends.
                container.RegisterSingleton<IWeltaTraContext>(new BancoEmMemoria(arquivo));
            }
            else
            {
                // Each request gets its own context; the configured string must already be
                // encrypted, since WeltaTraContext decrypts it.
                container.Register<IWeltaTraContext>(() => new WeltaTraContext(conexao), Lifestyle.Scoped);
            }

            container.Register<ISalvadorDeCliente, SalvadorDeCliente>();
            container.Register<ISalvadorDeEmpresa, SalvadorDeEmpresa>();
            // Scoped so SessionHandler and the controller of the same request share one token.
            container.Register<ISessionService, SessionService>(Lifestyle.Scoped);
            container.RegisterSingleton(CriarMapeador());
            container.RegisterWebApiControllers(config);

            config.DependencyResolver = new SimpleInjectorWebApiDependencyResolver(container);
            Injector.Container = container;
        }

        private static IMapper CriarMapeador()
        {
            return new MapperConfiguration(cfg =>
            {
                // No property named Senha is ever mapped, so passwords are not copied into view
                // models or DTOs and keep their value when mapping onto an existing object.
                cfg.ShouldMapProperty = p => p.Name != "Senha";
                cfg.CreateMap<Usuario, UsuarioViewModel>().ReverseMap();
                cfg.CreateMap<Usuario, UsuarioDaSessao>();
                cfg.CreateMap<Cliente, ClienteViewModel>().ReverseMap();
                // Mapping back ignores Clientes so a company's client collection is not replaced
                // from the view model.
                cfg.CreateMap<Empresa, EmpresaViewModel>().ReverseMap().ForMember(e => e.Clientes, o => o.Ignore());
                cfg.CreateMap<Configuracao, ConfiguracaoViewModel>().ReverseMap();
                cfg.CreateMap<Pulseira, PulseiraDto>().ReverseMap();
                cfg.CreateMap<Notificacao, NotificacaoDto>();
                cfg.CreateMap<ServerLog, ServerLogViewModel>();
            }).CreateMapper();
        }
    }
}
