// Stand-in for the Facebook SDK for Unity (a sign-in service, not part of this project): the result
// objects handed to callbacks (one class for every result interface in src/Facebook), the
// ResultContainer that parses a raw JSON answer, and the internal handler interfaces src/Facebook
// extends.
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook.Unity
{
	internal interface IFacebookCallbackHandler
	{
	}

	internal interface IFacebookResultHandler
	{
	}

	internal class ResultContainer
	{
		public ResultContainer(string result)
		{
			RawResult = result;
			ResultDictionary = Json.Deserialize(result) as IDictionary<string, object>;
		}

		public string RawResult { get; private set; }

		public IDictionary<string, object> ResultDictionary { get; private set; }
	}

	internal class ResultBase : ILoginResult, IGraphResult, IAppRequestResult, IShareResult, IPayResult, IAccessTokenRefreshResult
	{
		public ResultBase(string raw)
		{
			ResultContainer container = new ResultContainer(raw);
			RawResult = container.RawResult;
			ResultDictionary = container.ResultDictionary;
			To = new List<string>();
		}

		public string Error { get; set; }

		public IDictionary<string, object> ResultDictionary { get; private set; }

		public string RawResult { get; private set; }

		public bool Cancelled
		{
			get { return false; }
		}

		public AccessToken AccessToken
		{
			get { return AccessToken.CurrentAccessToken; }
		}

		public IList<object> ResultList
		{
			get { return null; }
		}

		public Texture2D Texture
		{
			get { return null; }
		}

		public string RequestID { get; set; }

		public IEnumerable<string> To { get; set; }

		public string PostId { get; set; }

		public long ErrorCode { get; set; }
	}
}
