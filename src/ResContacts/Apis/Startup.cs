/*
 * Registers the contact API's services and builds its request pipeline: controllers with
 * URL-segment versioning, a SQLite-backed BaseServiceDbContext, a per-request contact service and
 * one shared logging service. Before serving, it creates the database schema if it does not exist,
 * then routes requests to controllers.
 */
using Asp.Versioning;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using GALREVAN.BaseService.Business.Interfaces;
using GALREVAN.BaseService.Business.Services;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.Logging;

namespace GALREVAN.BaseService.ResContacts.Apis
{
    public class Startup
    {
        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        public void ConfigureServices(IServiceCollection services)
        {
            services.AddControllers();
            // Reads the version from the path segment matched by the controller's v{api-version}
            // route template.
            services.AddApiVersioning(options => options.ApiVersionReader = new UrlSegmentApiVersionReader()).AddMvc();
            services.AddDbContext<BaseServiceDbContext>(options => options.UseSqlite(Configuration.GetConnectionString("BaseService")));
            services.AddScoped<IResContactService, ResContactService>();
            // As a singleton, one LoggingService instance serves every request, including
            // concurrent ones.
            services.AddSingleton<ILoggingService, LoggingService>();
        }

        public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }

            // A scope is created because the DbContext is registered as scoped; EnsureCreated
            // builds the schema only when the database is absent and does not apply migrations.
            using (var scope = app.ApplicationServices.CreateScope())
            {
                scope.ServiceProvider.GetRequiredService<BaseServiceDbContext>().Database.EnsureCreated();
            }

            app.UseRouting();

            // Authorization sits between routing and endpoints so it can see the endpoint routing
            // selected.
            app.UseAuthorization();

            app.UseEndpoints(endpoints =>
            {
                endpoints.MapControllers();
            });
        }
    }
}
