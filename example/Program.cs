// Plays a COM client's part: creates KNmUtnom as CreateObject("KNmUtnomBD.KNmUtnom") would, and
// calls each of its operations once against the application server at the given host and port.
using System;
using KNmUtnomBD;

namespace Ejemplo
{
	static class Programa
	{
		/// <summary>
		/// Formats an out value for printing: an object[] becomes its items in braces, as {ana} for
		/// a login answer of one item, and any other value goes through Convert.ToString.
		/// </summary>
		static string Texto(object valor)
		{
			object[] items = valor as object[];
			return items == null ? Convert.ToString(valor) : "{" + string.Join(", ", items) + "}";
		}

		static void Main(string[] args)
		{
			// The host is the first argument and the port the second, kept as a string because
			// Set_Appserver takes it that way; with no arguments the calls go to localhost:8523.
			string host = args.Length > 0 ? args[0] : "localhost";
			string puerto = args.Length > 1 ? args[1] : "8523";
			KNmUtnom kn = new KNmUtnom();
			kn.Set_Appserver(host, puerto);

			// owner and parametros go by ref to several calls below, so each call sends what the
			// previous one left in them, and the printed values show what came back.
			object dataOut, owner = "dueno", parametros = DBNull.Value;
			string error;
			int ret = kn.ProgramLogin(new object[] { "ana", "clave" }, out dataOut, out error);
			Console.WriteLine("ProgramLogin: " + ret + " " + Texto(dataOut) + " " + error);
			kn.AsignaEmpresa(new object[] { "EMP01" });
			Console.WriteLine("AsignaEmpresa: EMP01");

			int recs;
			object result = kn.AS_GetRecords("provEmpleados", -1, out recs, 0, "select", ref parametros, ref owner);
			Console.WriteLine("AS_GetRecords: " + result + " | RecsOut " + recs + " | Params '" + parametros + "' | OwnerData " + owner);
			Console.WriteLine("AS_GetParams: " + kn.AS_GetParams("provEmpleados", ref owner) + " | OwnerData " + owner);
			Console.WriteLine("AS_GetProviderNames: " + kn.AS_GetProviderNames());
			Console.WriteLine("AS_RowRequest: " + kn.AS_RowRequest("provEmpleados", "fila1", 1, ref owner) + " | OwnerData " + owner);
			Console.WriteLine("AS_DataRequest: " + kn.AS_DataRequest("provEmpleados", new object[] { "dato1", 2 }));
			int errores;
			result = kn.AS_ApplyUpdates("provEmpleados", "delta1", 0, out errores, ref owner);
			// Concatenating DBNull prints nothing, so it is named in the output instead.
			Console.WriteLine("AS_ApplyUpdates: " + (result is DBNull ? "DBNull" : result) + " | ErrorCount " + errores + " | OwnerData " + owner);
			parametros = "p1";
			kn.AS_Execute("provEmpleados", "update", ref parametros, ref owner);
			Console.WriteLine("AS_Execute: Params " + parametros + " | OwnerData " + owner);

			ret = kn.Generic(new object[] { "g1", 7 }, out dataOut);
			Console.WriteLine("Generic: " + ret + " " + Texto(dataOut));
			Console.WriteLine("BuscarFechaServidor: " + kn.BuscarFechaServidor());
			kn.ActualizarSalidas("PRG01");
			Console.WriteLine("ActualizarSalidas: PRG01");
			kn.BuscarPathProgramaArreglo(new object[] { "PRG01", "PRG02" }, "param", "A", "ana", out dataOut);
			Console.WriteLine("BuscarPathProgramaArreglo: " + Texto(dataOut));
			Console.WriteLine("GenerarRMT: " + kn.GenerarRMT(new object[] { "2026", "12" }));
			ret = kn.EjecutarSQL(new object[] { "select 1" }, out dataOut, out error);
			Console.WriteLine("EjecutarSQL: " + ret + " " + Texto(dataOut) + " " + error);
			kn.Dispose();
		}
	}
}
