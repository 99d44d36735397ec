using System;
using System.Configuration;
using System.Reflection;
using System.ServiceModel;
using System.ServiceProcess;
using DrabeTo.Utils;
using log4net;

namespace DrabeTo
{
	internal class DrabeToWindowsService : ServiceBase
	{
		public ServiceHost serviceHost;

		private static readonly ILog log = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

		public DrabeToWindowsService()
		{
			this.ServiceName = "DrabeTo";
		}

		public static void Main()
		{
			ServiceBase.Run( new DrabeToWindowsService() );
		}

		protected override void OnStart( string[] args )
		{
			try
			{
				// Closes any host left open by an earlier start before the reference is replaced.
				if( this.serviceHost != null )
				{
					this.serviceHost.Close();
				}
				Funcoes.ConfigurarLog();
				string ipLocal = Funcoes.GetIPLocal();
				string porta = ConfigurationManager.AppSettings[ "portaServico" ];

				string baseAddress = "http://" + ipLocal + ":" + porta + "/impressao";
				
				log.Info( string.Format( "url => {0}", baseAddress ) );

				this.serviceHost = new ServiceHost( typeof( Servico ), new Uri[] { new Uri( baseAddress ) } );

				log.Info( "Executar => serviceHost.Open" );
				this.serviceHost.Open();
			}
			catch( Exception ex )
			{
				log.Error( ex );

				if( ex.InnerException != null )
				{
					log.Error( ex.InnerException );
				}

				// Rethrowing makes the start itself fail, after the exception and its inner cause
				// are logged.
				throw;
			}
		}

		protected override void OnStop()
		{
			try
			{
				if( this.serviceHost != null )
				{
					this.serviceHost.Close();
					this.serviceHost = null;
				}
			}
			catch( Exception ex )
			{
				log.Error( ex );
				// The reference is dropped even when Close throws, so a later OnStart builds a new
				// host.
				this.serviceHost = null;
			}
		}
	}
}
