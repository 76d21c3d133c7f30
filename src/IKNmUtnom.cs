/*
 * Declares the COM-visible contract that KNmUtnom implements for login, generic calls, server
 * date, output updates, program-path lookup, RMT generation, company assignment and SQL execution,
 * each forwarded to the remote service.
 */
using System;
using System.Runtime.InteropServices;

namespace KNmUtnomBD
{
	[ComVisible(true)]
	[Guid("7857094D-0C7B-4AC6-B65B-E0947C54587D")]
	public interface IKNmUtnom
	{
		void Set_Appserver(string valueA, string valueB);
		int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
		int Generic(object pDataIN, out object pDataOUT);
		System.DateTime BuscarFechaServidor();
		void ActualizarSalidas(string pStCodProg);
		void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
		int GenerarRMT(object pDataIN);
		void AsignaEmpresa(object pDataIN);
		int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
	}
}
