// Stand-in for the application server (providers over the company's database, logins, RMT
// generation and the rest), which is a host program that is not rebuilt here. It answers the
// contract IAppServerService with values computed from each request and its session, so that
// KNmUtnom can run: nothing it returns comes from a database.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using KNmUtnomBD.ServiceReference;

namespace AppServer
{
	/// <summary>
	/// One instance a session: it keeps the user of the session's login and the company that
	/// AsignaEmpresa sets.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
	public class ServidorAplicacion : IAppServerService
	{
		string usuario;
		string empresa;

		/// <summary>
		/// Prints the call and returns the values it received, arrays spread into their items.
		/// Every operation but ProgramLogin needs a session that has logged in.
		/// </summary>
		List<object> Recibir(string operacion, params object[] valores)
		{
			List<object> items = new List<object>();
			foreach (object valor in valores)
			{
				if (valor is object[])
					items.AddRange((object[])valor);
				else
					items.Add(valor);
			}
			Console.WriteLine(operacion + " " + string.Join(" ", items));
			if (usuario == null && operacion != "ProgramLogin")
				throw new FaultException(operacion + ": la sesion no ha ingresado con ProgramLogin");
			return items;
		}

		/// <summary>
		/// The answer of an operation that returns object: its name, the session's user and
		/// company, and the values received.
		/// </summary>
		string Respuesta(string operacion, params object[] valores)
		{
			List<object> items = Recibir(operacion, valores);
			return operacion + " " + usuario + " " + empresa + " " + string.Join(" ", items);
		}

		object[] ConUsuario(List<object> items)
		{
			items.Insert(0, usuario);
			return items.ToArray();
		}

		public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
		{
			Recibir("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
			ErrorCount = 0;
			return null;
		}

		public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
		{
			RecsOut = Params.Length;
			return Respuesta("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
		}

		public object AS_DataRequest(string ProviderName, object[] Data)
		{
			return Respuesta("AS_DataRequest", ProviderName, Data);
		}

		public object AS_GetProviderNames()
		{
			return Respuesta("AS_GetProviderNames");
		}

		public object AS_GetParams(string ProviderName, ref object OwnerData)
		{
			return Respuesta("AS_GetParams", ProviderName, OwnerData);
		}

		public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
		{
			return Respuesta("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
		}

		public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
		{
			Recibir("AS_Execute", ProviderName, CommandText, Params, OwnerData);
		}

		public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
		{
			// The password is not printed.
			string usuarioIN = pDataIN != null && pDataIN.Length > 0 ? Convert.ToString(pDataIN[0]) : "";
			string claveIN = pDataIN != null && pDataIN.Length > 1 ? Convert.ToString(pDataIN[1]) : "";
			Recibir("ProgramLogin", usuarioIN);
			if (usuarioIN == "" || claveIN == "")
			{
				pDataOUT = new object[0];
				pStError = "Ingreso rechazado: usuario y clave son obligatorios";
				return 1;
			}
			usuario = usuarioIN;
			pDataOUT = new object[] { usuario };
			pStError = "";
			return 0;
		}

		public int Generic(object[] pDataIN, out object[] pDataOUT)
		{
			pDataOUT = ConUsuario(Recibir("Generic", pDataIN));
			return pDataIN.Length;
		}

		public DateTime BuscarFechaServidor()
		{
			Recibir("BuscarFechaServidor");
			return DateTime.Now;
		}

		public void ActualizarSalidas(string pStCodProg)
		{
			Recibir("ActualizarSalidas", pStCodProg);
		}

		public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
		{
			pDataOUT = ConUsuario(Recibir("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua));
		}

		public int GenerarRMT(object[] pDataIN)
		{
			Recibir("GenerarRMT", pDataIN);
			return pDataIN.Length;
		}

		public void AsignaEmpresa(object[] pDataIN)
		{
			Recibir("AsignaEmpresa", pDataIN);
			empresa = Convert.ToString(pDataIN[0]);
		}

		public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
		{
			pDataOUT = ConUsuario(Recibir("EjecutarSQL", pDataIN));
			if (Convert.ToString(pDataIN[0]) == "")
			{
				pStError = "EjecutarSQL: la sentencia SQL esta vacia";
				return 1;
			}
			pStError = "";
			return 0;
		}
	}

	public static class Programa
	{
		/// <summary>
		/// Opens the stand-in at net.tcp://localhost:puerto/KNmUtnomWCF.
		/// </summary>
		public static ServiceHost Abrir(int puerto)
		{
			ServiceHost host = new ServiceHost(typeof(ServidorAplicacion));
			host.AddServiceEndpoint(typeof(IAppServerService), new NetTcpBinding(SecurityMode.None),
				"net.tcp://localhost:" + puerto + "/KNmUtnomWCF");
			host.Open();
			return host;
		}

		static void Main(string[] args)
		{
			ServiceHost host = Abrir(int.Parse(args[0]));
			Console.WriteLine("Servidor de aplicaciones (sustituto) en " + host.Description.Endpoints[0].Address);
			// Without a console to read, it runs until it is stopped.
			if (Console.ReadLine() == null)
				Thread.Sleep(Timeout.Infinite);
			host.Close();
		}
	}
}
