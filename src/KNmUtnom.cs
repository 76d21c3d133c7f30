/*
 * Exposes to COM callers a proxy that forwards each data-provider, login and utility call to a WCF
 * service channel held in com, turning service errors into COMException. Set_Appserver must run
 * first to build the channel, and ProgramLogin should follow so its input is kept in g_data_in.
 * Several methods, on a CommunicationException and in some cases a TimeoutException, call
 * InicializaServer to rebuild the channel from the saved server and port, replay the saved login
 * and try the call once more; errors from that second attempt propagate unconverted. Dispose
 * closes or aborts the channel.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using Midas;
using KactusDiscovery;
using KNmUtnomBD.ServiceReference;

namespace KNmUtnomBD
{
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("C4DFA5F6-69AF-4C3B-A93B-09828C67C4F8")]
	[ProgId("KNmUtnomBD.KNmUtnom")]
	[ComVisible(true)]
	public class KNmUtnom:IKNmUtnom, IAppServer, IDisposable
	{
		/// <summary>
		/// Session-expiry text telling the user the inactivity time was exceeded and to log in
		/// again; it follows the exception type name when a timeout, or in some methods a
		/// communication error, is reported.
		/// </summary>
		string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
		/// <summary>
		/// Service channel created by Set_Appserver and replaced on each reconnect; until
		/// Set_Appserver runs it is null, and calls made before then fail with a
		/// NullReferenceException that the catch-all blocks wrap in a COMException.
		/// </summary>
		IAppServerService com;
		/// <summary>
		/// Last input passed to ProgramLogin, kept so InicializaServer can replay the login after a
		/// reconnect.
		/// </summary>
		object g_data_in;
		/// <summary>
		/// Output and error text of the replayed login; only g_Txterror is read, as the message of
		/// the COMException thrown when the replay returns 1.
		/// </summary>
		object g_data_out;
		string g_Txterror;
		/// <summary>
		/// Server and port saved by Set_Appserver so a reconnect can rebuild the channel with the
		/// same arguments.
		/// </summary>
		string g_servidor;
		string g_puerto;

        public KNmUtnom()
        {
        }


		/// <summary>
		/// Rebuilds the channel and logs in again with the saved input. A return of 1 is treated as
		/// a failed login and raised with the service error text; ProgramLogin's own
		/// connection-failure path returns 0, so a login that cannot reach the server does not
		/// throw here.
		/// </summary>
		private void InicializaServer()
        {
            Set_Appserver(g_servidor, g_puerto);

            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new COMException(g_Txterror);
        }

		#region IAppServer Members

		
		/// <summary>
		/// Both values are stored before the channel is built so InicializaServer can pass them
		/// back unchanged.
		/// </summary>
		public void Set_Appserver(string valueA, string valueB)
        {
            g_servidor = valueA;
            g_puerto = valueB;

            com = new ServiceWrapper<IAppServerService>(valueA, valueB).Channel;
        }

		public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
		{
			try
			{
				object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
				// A null service result is returned as DBNull.Value, which COM interop hands to
				// callers as a null variant instead of an empty one.
				if(result==null)
					return DBNull.Value;
				return result;
			}
			catch(System.ServiceModel.FaultException e)
			{
				// FaultException is caught before CommunicationException, its base type, so
				// service-side faults keep their own message and never trigger a reconnect.
				throw new COMException(e.Message);
			}
			catch(CommunicationException)
			{
                // Reconnects and repeats the update once; ErrorCount and OwnerData then come from
                // this second call.
                InicializaServer();
			    object result2 = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
			    if (result2 == null)
			        return DBNull.Value;
			    return result2;
			}
			catch(TimeoutException)
			{
			    InicializaServer();
			    object result2 = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
			    if (result2 == null)
			        return DBNull.Value;
			    return result2;
			}
			catch(Exception e)
			{
				// Type name and message are joined here without a separator, unlike the later
				// methods that put two spaces between them.
				throw new COMException(e.GetType().FullName + e.Message);
			}
		}

		public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
		{
			if(CommandText==null)
				CommandText = "";

			// DBNull Params becomes an empty string, which the next step wraps, so the service
			// receives the one-element array [""]; an object[] is passed as is, and any other
			// single value, such as 5, is sent as [5].
			if((Params is DBNull))
				Params = "";
			object[] pParams;
			if(Params is object[] && !(Params is DBNull))
			{
				pParams = (object[])Params;
			}
			else
			{
				pParams = new object[1];
				pParams[0] = Params;		
			}
			
			try
			{
				object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pParams, ref OwnerData);

				// Whatever the service returns through pParams is not copied back; on success the
				// caller's Params is always set to "".
				Params = "";
				return result;
			}
			catch(System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch(CommunicationException)
			{
                // The retry reuses the already normalised pParams and CommandText.
                InicializaServer();
			    object result2 = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pParams, ref OwnerData);
			    Params = "";
			    return result2;
			}
			catch(TimeoutException)
			{
			    InicializaServer();
			    object result2 = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pParams, ref OwnerData);
			    Params = "";
			    return result2;
			}
			catch(Exception e)
			{
				throw new COMException(e.GetType().FullName + e.Message);
			}
		}

		public object AS_DataRequest(string ProviderName, object Data)
		{
			object[] pData;
			// Any non-DBNull Data must already be an object[]; this cast runs before the try
			// block, so another type raises InvalidCastException directly rather than a
			// COMException. DBNull is sent as [""].
			if(!(Data is DBNull))
			{
				pData = (object[])Data;
			}
			else
			{
				pData = new object[1];
				pData[0]="";
			}

			try
			{
				return com.AS_DataRequest(ProviderName, pData);
			}
			catch(System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch(CommunicationException)
			{
                // Communication failures reconnect and retry once, but a timeout here is reported
                // with the session-expiry text instead of retrying; AS_GetProviderNames,
                // AS_GetParams and AS_RowRequest follow the same pattern.
                InicializaServer();
			    return com.AS_DataRequest(ProviderName, pData);
			}
			catch(TimeoutException e)
			{
				throw new COMException(e.GetType().FullName + Message);
			}
			catch(Exception e)
			{
				throw new COMException(e.GetType().FullName + e.Message);
			}
		}

		public object AS_GetProviderNames()
		{
			try
			{
				return com.AS_GetProviderNames();
			}
			catch(System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch(CommunicationException)
			{
                InicializaServer();
			    return com.AS_GetProviderNames();
			}
			catch(TimeoutException e)
			{
				throw new COMException(e.GetType().FullName + Message);
			}
			catch(Exception e)
			{
				throw new COMException(e.GetType().FullName + e.Message);
			}
		}

		public object AS_GetParams(string ProviderName, ref object OwnerData)
		{
			
			try
			{
				return com.AS_GetParams(ProviderName, ref OwnerData);
			}
			catch(System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch(CommunicationException)
			{
                InicializaServer();
			    return com.AS_GetParams(ProviderName, ref OwnerData);
			}
			catch(TimeoutException e)
			{
				throw new COMException(e.GetType().FullName + Message);
			}
			catch(Exception e)
			{
				throw new COMException(e.GetType().FullName + e.Message);
			}
		}

		public object AS_RowRequest(string ProviderName, object Row, int RequestType, 
			ref object OwnerData)
		{
			try
			{
				return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
			}
			catch(System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
            catch (CommunicationException)
			{
                InicializaServer();
			    return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
			}
            catch (TimeoutException e)
			{
				throw new COMException(e.GetType().FullName + Message);
			}
			catch(Exception e)
			{
				throw new COMException(e.GetType().FullName + e.Message);
			}
		}

		public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
		{
			try
			{
				com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
			}
			catch(System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch(CommunicationException e)
			{
                // AS_Execute never reconnects: a communication failure is reported with its
                // message only, without the type name.
                throw new COMException(e.Message);
            }
			catch(TimeoutException e)
			{
				throw new COMException(e.GetType().FullName + Message);
			}
			catch(Exception e)
			{
				throw new COMException(e.GetType().FullName + e.Message);
			}
		}
		#endregion

		public int ProgramLogin(object p_data_in,  out object p_data_out, out string p_txtError)
		{
			try
			{
				// The input is saved before the call, even if the call then fails, so
				// InicializaServer replays the most recent login attempt.
				g_data_in = p_data_in;
				// A non-array input fails this cast and is reported through the final catch as a
				// COMException.
				object[] data_in = (object[])p_data_in;
				object[] data_out;
				int ret = com.ProgramLogin(data_in, out data_out, out p_txtError);
				p_data_out = data_out;
				return ret;
			}
			catch(System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch(CommunicationException e)
			{
                // Connection failures and timeouts are not thrown: the method returns 0 with
                // p_data_out set to the boxed integer 0 and the exception message as error text,
                // so a return of 0 alone does not show whether the service was reached.
                p_data_out = 0;
			    p_txtError = e.Message;
			    return 0;
			}
			catch(TimeoutException e)
			{
                p_data_out = 0;
                p_txtError = e.Message;
                return 0;
			}
			catch(Exception e)
			{
				throw new COMException(e.Message);
			}
		}

		public int Generic(object pDataIN, out object pDataOUT)
		{
			object[] DataIN;
			// DBNull input is sent as [""]; any other value must be an object[], and because this
			// cast is outside the try, a wrong type raises InvalidCastException unwrapped.
			if(pDataIN is DBNull)
			{
				DataIN = new object[1];
				DataIN[0]="";
			}
			else
			{
				DataIN = (object[])pDataIN;
			}

			try
			{
				object[] DataOUT;
				int ret = com.Generic(DataIN, out DataOUT);
				pDataOUT = DataOUT;
				return ret;
			}
			catch(System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch(CommunicationException e)
			{
				// Generic does not reconnect; both communication failures and timeouts are
				// reported as session expiry.
				throw new COMException(e.GetType().FullName + Message);
			}
			catch(TimeoutException e)
			{
				throw new COMException(e.GetType().FullName + Message);
			}
			catch(Exception e)
			{
				throw new COMException(e.GetType().FullName + e.Message);
			}
		}

		public DateTime BuscarFechaServidor()
		{
			try
			{
				return com.BuscarFechaServidor();
			}
			catch(System.ServiceModel.FaultException e)
			{
				throw new COMException(e.Message);
			}
			catch(CommunicationException e)
			{
                // From here through AsignaEmpresa, methods join type name and text with two spaces
                // and never reconnect.
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
			catch(TimeoutException e)
			{
				throw new COMException(e.GetType().FullName + "  " + Message);
			}
			catch(Exception e)
			{
				throw new COMException(e.GetType().FullName + "  " + e.Message);
			}
		}



public void ActualizarSalidas(string pStCodProg)
{
try
{
com.ActualizarSalidas(pStCodProg);
}
catch(System.ServiceModel.FaultException e)
{
throw new COMException(e.Message);
}
catch(CommunicationException e)
{
    throw new COMException(e.GetType().FullName + "  " + Message);
}
catch(TimeoutException e)
{
throw new COMException(e.GetType().FullName + "  " + Message);
}
catch(Exception e)
{
throw new COMException(e.GetType().FullName + "  " + e.Message);
}
}


public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, 
out object pDataOUT)
	{
	try
	{

	// These casts sit inside the try, so a non-array argument is reported as a COMException that
	// carries the InvalidCastException type name; GenerarRMT and AsignaEmpresa do the same.
	object[] dataPrograma = (object[])pArrPrograma;
	object[] DataOUT;

com.BuscarPathProgramaArreglo(dataPrograma, pStParams, pStTipUsua, pStCodUsua, out DataOUT);
pDataOUT=DataOUT;
	}
	catch(System.ServiceModel.FaultException e)
	{
	throw new COMException(e.Message);
	}
	catch(CommunicationException e)
    {
        throw new COMException(e.GetType().FullName + "  " + Message);
    }
	catch(TimeoutException e)
	{
	throw new COMException(e.GetType().FullName + "  " + Message);
	}
	catch(Exception e)
	{
	throw new COMException(e.GetType().FullName + "  " + e.Message);
	}
	}


public int GenerarRMT(object pDataIN)
{
try
{
object[] DataIN = (object[])pDataIN;

return com.GenerarRMT(DataIN);
}
catch(System.ServiceModel.FaultException e)
{
throw new COMException(e.Message);
}
catch(CommunicationException e)
{
    throw new COMException(e.GetType().FullName + "  " + Message);
}
catch(TimeoutException e)
{
throw new COMException(e.GetType().FullName + "  " + Message);
}
catch(Exception e)
{
throw new COMException(e.GetType().FullName + "  " + e.Message);
}
}


public void AsignaEmpresa(object pDataIN)
{
try
{
object[] DataIN = (object[])pDataIN;

com.AsignaEmpresa(DataIN);
}
catch(System.ServiceModel.FaultException e)
{
throw new COMException(e.Message);
}
catch(CommunicationException e)
{
    throw new COMException(e.GetType().FullName + "  " + Message);
}
catch(TimeoutException e)
{
throw new COMException(e.GetType().FullName + "  " + Message);
}
catch(Exception e)
{
throw new COMException(e.GetType().FullName + "  " + e.Message);
}
}


public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
	{
		try
		{
		object[] DataIN = (object[])pDataIN;
        object[] DataOUT;

		int ret = com.EjecutarSQL(DataIN, out DataOUT, out pStError);
		pDataOUT=DataOUT;
        return ret;
	    }
	    catch(System.ServiceModel.FaultException e)
        {
            throw new COMException(e.Message);
        }
	    catch(CommunicationException)
		{
		    // Both communication failures and timeouts reconnect and run the query once more,
		    // casting pDataIN again because DataIN is scoped to the try block.
		    InicializaServer();
            object[] DataOUT;

            int ret = com.EjecutarSQL((object[]) pDataIN, out DataOUT, out pStError);
            pDataOUT = DataOUT;
            return ret;
        }
        catch(TimeoutException)
		{
            InicializaServer();
            object[] DataOUT;

            int ret = com.EjecutarSQL((object[]) pDataIN, out DataOUT, out pStError);
            pDataOUT = DataOUT;
            return ret;
        }
        catch(Exception e)
		{
			throw new COMException(e.GetType().FullName + "  " + e.Message);
		}
		}

		private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

		#region IDisposable Members

		public void Dispose()
		{
			// com is null when Set_Appserver never ran, in which case nothing is released.
			if(com != null)
			{
				// A faulted WCF channel throws if closed, so it is aborted instead; any other
				// state is closed normally.
				if (((IClientChannel) com).State == CommunicationState.Faulted)
					((IClientChannel) com).Abort();
				else
				    ((IClientChannel) com).Close();
			}
		}

		#endregion
	}
}
