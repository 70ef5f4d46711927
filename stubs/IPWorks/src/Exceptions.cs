// Stand-in for the nsoftware IP*Works exception types (each carries the component's error Code).
using System;

namespace nsoftware.IPWorks
{
	public class IPWorksMimeException : Exception
	{
		public IPWorksMimeException(int code, string message, Exception inner) : base(message, inner) { Code = code; }
		public int Code { get; private set; }
	}

	public class IPWorksNetcodeException : Exception
	{
		public IPWorksNetcodeException(int code, string message, Exception inner) : base(message, inner) { Code = code; }
		public int Code { get; private set; }
	}

	public class IPWorksRssException : Exception
	{
		public IPWorksRssException(int code, string message, Exception inner) : base(message, inner) { Code = code; }
		public int Code { get; private set; }
	}
}

namespace nsoftware.IPWorksSMIME
{
	public class IPWorksSMIMESmimeException : Exception
	{
		public IPWorksSMIMESmimeException(int code, string message, Exception inner) : base(message, inner) { Code = code; }
		public int Code { get; private set; }
	}
}

namespace nsoftware.IPWorksSSL
{
	public class IPWorksSSLPopsException : Exception
	{
		public IPWorksSSLPopsException(int code, string message, Exception inner) : base(message, inner) { Code = code; }
		public int Code { get; private set; }
	}

	public class IPWorksSSLHtmlmailersException : Exception
	{
		public IPWorksSSLHtmlmailersException(int code, string message, Exception inner) : base(message, inner) { Code = code; }
		public int Code { get; private set; }
	}
}
