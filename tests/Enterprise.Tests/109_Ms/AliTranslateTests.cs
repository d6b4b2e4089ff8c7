/*
 * Runs the Ali translate client and the task report request against a LocalServer on port 18109
 * that returns a fixed JSON body, then checks what the client sent and how it read the reply. The
 * signing test rebuilds the expected signature from the received form itself, so it holds whatever
 * timestamp or extra fields the client adds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Ms.AliFangYi.Sdk;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.AliFangYi
{
    public class AliTranslateTests
    {
        [Fact]
        public void Translate_PostsSignedFormAndReadsTheResult()
        {
            using (var server = new LocalServer(18109, "{\"alibaba_seaking_translate_response\":{\"result\":\"bonjour\",\"request_id\":\"r1\"}}"))
            {
                var response = new AliTranslate().Translate(new TranslateRequest { identifier = 42, source_lang = "en", target_lang = "fr", source_text = "hello", source_format = "text" });

                Assert.Equal("bonjour", response.alibaba_seaking_translate_response.result);
                var request = server.Received();
                Assert.Equal("POST", request.Method);
                Assert.Equal("/router/rest", request.Path);
                var form = request.Form;
                Assert.Equal("alibaba.seaking.translate", form["method"]);
                Assert.Equal("hello", form["source_text"]);
                // A request field left unset must be absent from the form; a field sent with an
                // empty value would read as "" here, not null.
                Assert.Null(form["field_type"]);
                // md5 over secret + sorted non-empty key/values + secret, upper-case hex
                var signed = "YOUR_APP_SECRET" + string.Concat(form.AllKeys.Where(k => k != "sign" && form[k] != "").OrderBy(k => k, System.StringComparer.Ordinal).Select(k => k + form[k])) + "YOUR_APP_SECRET";
                var expected = string.Concat(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(signed)).Select(b => b.ToString("X2")));
                Assert.Equal(expected, form["sign"]);
            }
        }

        [Fact]
        public void Translate_ErrorAnswerFillsErrorResponse()
        {
            using (var server = new LocalServer(18109, "{\"error_response\":{\"code\":27,\"msg\":\"Invalid session\"}}"))
            {
                var response = new AliTranslate().Translate(new TranslateRequest { identifier = 1, source_text = "x" });

                Assert.Equal(27, response.error_response.code);
                // The reply carries only error_response, and the success part must stay null
                // rather than be an empty object.
                Assert.Null(response.alibaba_seaking_translate_response);
            }
        }

        [Fact]
        public void Translate_SendsTheTimestampInGmtPlus8()
        {
            using (var server = new LocalServer(18109, "{\"alibaba_seaking_translate_response\":{\"result\":\"bonjour\"}}"))
            {
                new AliTranslate().Translate(new TranslateRequest { identifier = 1, source_text = "x" });

                var sent = DateTime.ParseExact(server.Received().Form["timestamp"], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                // The timestamp is compared with UTC plus eight hours with five minutes of slack
                // either way, so the check does not depend on the machine's own time zone.
                Assert.InRange((sent - DateTime.UtcNow.AddHours(8)).TotalMinutes, -5, 5);
            }
        }

        [Fact]
        public void TaskReport_DetailsAreOneJsonArray()
        {
            // The second detail leaves idx unset, and it must still be serialized as its own array
            // entry.
            var request = new TaskReportRequest { report_detail = new List<ReportDetail> { new ReportDetail { idx = 1, platform = "ebay", product_id = 5, task_id = 9 }, new ReportDetail { platform = "ebay", product_id = 6, task_id = 9 } } };

            var details = JArray.Parse(request.GetReportDetailSerialize());

            Assert.Equal(2, details.Count);
            // The string cast gives "6" whether product_id is written as a number or as text, so
            // this checks the entry's position and value, not its JSON type.
            Assert.Equal("6", (string)details[1]["product_id"]);
        }
    }
}
