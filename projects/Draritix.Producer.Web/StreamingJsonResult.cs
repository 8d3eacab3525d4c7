// The JSON answer of the SQL page's ResultJson, written from its caller (SqlController): the value is serialized
// straight into the response, so a large result is not built into one string first.
using System.Web.Mvc;
using Newtonsoft.Json;

namespace Draritix.Producer.Web
{
    public class StreamingJsonResult : ActionResult
    {
        public StreamingJsonResult(object data)
        {
            Data = data;
        }

        public object Data { get; }

        public override void ExecuteResult(ControllerContext context)
        {
            var response = context.HttpContext.Response;
            response.ContentType = "application/json";
            response.ContentEncoding = System.Text.Encoding.UTF8;

            using (var writer = new JsonTextWriter(response.Output) { CloseOutput = false })
            {
                JsonSerializer.CreateDefault().Serialize(writer, Data);
            }
        }
    }
}
