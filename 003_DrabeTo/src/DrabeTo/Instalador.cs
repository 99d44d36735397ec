/*
 * Installer found through RunInstaller(true). It registers the process to run as LocalSystem and
 * the service under the name DrabeTo, the same name DrabeToWindowsService sets as its ServiceName.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace DrabeTo
{
	[RunInstaller( true )]
	public class Instalador : Installer
	{
		private ServiceProcessInstaller processo;
		private ServiceInstaller servico;

		public Instalador()
		{
			this.processo = new ServiceProcessInstaller();
			this.processo.Account = ServiceAccount.LocalSystem;

			this.servico = new ServiceInstaller();
			this.servico.ServiceName = "DrabeTo";

			this.Installers.Add( this.processo );
			this.Installers.Add( this.servico );
		}
	}
}
