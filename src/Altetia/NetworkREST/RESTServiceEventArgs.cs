/*
 * Event arguments carrying the RESTService that raised the event; CastService returns it as a
 * specific subclass.
 */
namespace Altetia.NetworkREST
{
    using System;

	public class RESTServiceEventArgs : EventArgs
	{
		private RESTService m_Service;
		
		public RESTServiceEventArgs(RESTService _service)
		{
			m_Service = _service;
		}
		
		public RESTService Service { get { return m_Service; } }
		
		public T CastService<T>() where T : RESTService
		{
			// A plain cast, so asking for the wrong subclass throws InvalidCastException.
			return (T)m_Service;
		}
	}
}
