// Stand-in for the Facebook SDK: the results the FB calls hand to their callbacks, and the internal types src/Facebook names.
using System.Collections.Generic;

namespace Facebook.Unity
{
	internal abstract class ResultBase : IResult
	{
		public string Error { get; internal set; }

		public IDictionary<string, object> ResultDictionary { get; } = new Dictionary<string, object>();

		public string RawResult { get; internal set; } = string.Empty;

		public bool Cancelled { get; internal set; }
	}

	internal class LoginResult : ResultBase, ILoginResult
	{
		public AccessToken AccessToken { get; internal set; }
	}

	internal class ShareResult : ResultBase, IShareResult
	{
		public string PostId { get; internal set; }
	}

	internal class AppRequestResult : ResultBase, IAppRequestResult
	{
		public string RequestID { get; internal set; }

		public IEnumerable<string> To { get; internal set; }
	}

	internal interface IFacebookCallbackHandler
	{
	}

	internal interface IFacebookResultHandler
	{
	}

	internal class ResultContainer
	{
	}
}
