using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmUtnomBD;
using Xunit;

namespace KNmUtnomBD.Tests
{
	/// <summary>
	/// KNmUtnom as a COM client uses it, against the application server stand-in hosted here on a
	/// free port.
	/// </summary>
	public class KNmUtnomTests : IDisposable
	{
		readonly int puerto;
		ServiceHost host;
		readonly KNmUtnom kn = new KNmUtnom();

		public KNmUtnomTests()
		{
			TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
			libre.Start();
			puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
			libre.Stop();
			host = AppServer.Programa.Abrir(puerto);
			kn.Set_Appserver("localhost", puerto.ToString());
		}

		public void Dispose()
		{
			host.Abort();
		}

		int Login(string usuario, string clave, out object dataOut, out string error)
		{
			return kn.ProgramLogin(new object[] { usuario, clave }, out dataOut, out error);
		}

		void Ingresar()
		{
			object dataOut;
			string error;
			Assert.Equal(0, Login("ana", "clave", out dataOut, out error));
		}

		/// <summary>
		/// Stops the stand-in and opens it again on the same port: the old session is lost.
		/// </summary>
		void Reiniciar()
		{
			// Closing the host ends every session, and the reopened host starts with no logged-in
			// user or company.
			host.Close();
			host = AppServer.Programa.Abrir(puerto);
		}

		[Fact]
		public void ProgramLogin_AceptaYRechaza()
		{
			object dataOut;
			string error;
			Assert.Equal(1, Login("ana", "", out dataOut, out error));
			Assert.Contains("rechazado", error);
			Assert.Equal(0, Login("ana", "clave", out dataOut, out error));
			Assert.Equal(new object[] { "ana" }, dataOut);
		}

		[Fact]
		public void ProgramLogin_SesionPerdidaDevuelveCeroYElTexto()
		{
			Ingresar();
			Reiniciar();
			object dataOut;
			string error;
			Assert.Equal(0, Login("ana", "clave", out dataOut, out error));
			Assert.Equal(0, dataOut);
			Assert.False(string.IsNullOrEmpty(error));
		}

		[Fact]
		public void Proveedor_Lecturas()
		{
			Ingresar();
			object parametros = DBNull.Value, owner = "dueno";
			int recs;
			Assert.Equal("AS_GetRecords ana  prov 5 0 select  dueno", kn.AS_GetRecords("prov", 5, out recs, 0, "select", ref parametros, ref owner));
			Assert.Equal(1, recs);
			Assert.Equal("", parametros);
			Assert.Equal("AS_GetParams ana  prov dueno", kn.AS_GetParams("prov", ref owner));
			Assert.Equal("dueno", owner);
			Assert.Equal("AS_GetProviderNames ana  ", kn.AS_GetProviderNames());
			Assert.Equal("AS_RowRequest ana  prov fila 2 dueno", kn.AS_RowRequest("prov", "fila", 2, ref owner));
			Assert.Equal("AS_DataRequest ana  prov ", kn.AS_DataRequest("prov", DBNull.Value));
		}

		[Fact]
		public void Proveedor_Escrituras()
		{
			Ingresar();
			object parametros = "p1", owner = "dueno";
			int errores;
			Assert.Equal(DBNull.Value, kn.AS_ApplyUpdates("prov", "delta", 0, out errores, ref owner));
			Assert.Equal(0, errores);
			kn.AS_Execute("prov", "update", ref parametros, ref owner);
			Assert.Equal("p1", parametros);
		}

		[Fact]
		public void FallaDelServidor_EsCOMExceptionConSuTexto()
		{
			object parametros = "p1", owner = "dueno";
			COMException e = Assert.Throws<COMException>(() => kn.AS_Execute("prov", "update", ref parametros, ref owner));
			Assert.Contains("AS_Execute: la sesion no ha ingresado con ProgramLogin", e.Message);
		}

		[Fact]
		public void Operaciones_DelServidor()
		{
			Ingresar();
			object dataOut;
			string error;
			Assert.Equal(2, kn.Generic(new object[] { "g1", 7 }, out dataOut));
			// Generic returns the item count, 2, and ConUsuario puts the session's user before the
			// items.
			Assert.Equal(new object[] { "ana", "g1", 7 }, dataOut);
			Assert.InRange(kn.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
			kn.ActualizarSalidas("PRG01");
			kn.BuscarPathProgramaArreglo(new object[] { "PRG01" }, "par", "A", "ana", out dataOut);
			Assert.Equal(new object[] { "ana", "PRG01", "par", "A", "ana" }, dataOut);
			Assert.Equal(3, kn.GenerarRMT(new object[] { "2026", "12", "N" }));
			kn.AsignaEmpresa(new object[] { "EMP01" });
			Assert.Equal("AS_GetProviderNames ana EMP01 ", kn.AS_GetProviderNames());
			Assert.Equal(0, kn.EjecutarSQL(new object[] { "select 1" }, out dataOut, out error));
			Assert.Equal(new object[] { "ana", "select 1" }, dataOut);
			Assert.Equal(1, kn.EjecutarSQL(new object[] { "" }, out dataOut, out error));
			Assert.Contains("vacia", error);
		}

		[Fact]
		public void Reconexion_IngresaDeNuevoYReintentaUnaVez()
		{
			Ingresar();
			kn.AsignaEmpresa(new object[] { "EMP01" });
			Reiniciar();
			object parametros = "p1", owner = "dueno", dataOut;
			int recs;
			// After the restart the answer still names ana, so the call is expected to log in
			// again and retry; the company was not assigned again, so it is empty.
			Assert.Equal("AS_GetRecords ana  prov 5 0 select p1 dueno", kn.AS_GetRecords("prov", 5, out recs, 0, "select", ref parametros, ref owner));
			Reiniciar();
			string error;
			Assert.Equal(0, kn.EjecutarSQL(new object[] { "select 1" }, out dataOut, out error));
			Assert.Equal(new object[] { "ana", "select 1" }, dataOut);
			Reiniciar();
			// On a third restart the test expects a COMException with the inactivity text instead
			// of a result.
			COMException e = Assert.Throws<COMException>(() => kn.Generic(new object[] { "g1" }, out dataOut));
			Assert.Contains("El tiempo de inactividad ha sido superado", e.Message);
		}

		[Fact]
		public void Reconexion_IngresoRechazadoEsCOMException()
		{
			object dataOut, parametros = "p1", owner = "dueno";
			string error;
			Login("ana", "", out dataOut, out error);
			Reiniciar();
			int recs;
			COMException e = Assert.Throws<COMException>(() => kn.AS_GetRecords("prov", 5, out recs, 0, "select", ref parametros, ref owner));
			// The expected message is exactly the rejection text from the earlier failed login.
			Assert.Equal(error, e.Message);
		}

		[Fact]
		public void Dispose_CierraElCanal()
		{
			Ingresar();
			kn.Dispose();
			object dataOut;
			// After Dispose, any call is expected to raise a COMException.
			Assert.Throws<COMException>(() => kn.Generic(new object[] { "g1" }, out dataOut));
		}
	}
}
