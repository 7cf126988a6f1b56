// Stands in for the Ixnelix SDK's error report.
using System.Collections.Generic;
using System.Text.Json;

namespace Ixnelix
{
    public class IxnelixError
    {
        public const int Cancelled = 1;
        public const int Unsupported = 2;

        public int Code
        {
            get; private set;
        }

        public string Message
        {
            get; private set;
        }

        public IxnelixError(int code, string message)
        {
            Code = code;
            Message = message;
        }

        public string ToJsonString()
        {
            return JsonSerializer.Serialize(new Dictionary<string, object> { { "code", Code }, { "message", Message } });
        }

        public override string ToString()
        {
            return ToJsonString();
        }
    }
}
