namespace Dratalin.HMI
{
	/// <summary>
	/// Records the last error of a data assignment. The charts clear it when data arrives and
	/// read Flag to skip the work that would follow a bad input.
	/// </summary>
	public class ExceptionNotification
	{
		private System.Exception m_exception = null;
		private bool m_bFlag = false;

		/// <summary>
		/// The recorded exception. Setting it raises Flag.
		/// </summary>
		public System.Exception Exception
		{
			get
			{
				return m_exception;
			}
			set
			{
				m_exception = value;
				m_bFlag = true;
			}
		}

		/// <summary>
		/// True once an exception has been recorded since the last Clear.
		/// </summary>
		public bool Flag
		{
			get
			{
				return m_bFlag;
			}
		}

		public void Clear()
		{
			m_exception = null;
			m_bFlag = false;
		}
	}
}
