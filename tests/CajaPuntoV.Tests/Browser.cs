using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

// The tests share the restaurant's tables, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CajaPuntoV.Tests
{
    public record Response(HttpStatusCode Status, string Url, string Location, string Html);

    /// <summary>
    /// Drives the started site over HTTP as a browser does: it keeps cookies and posts a page back
    /// with its hidden fields.
    /// </summary>
    public class Browser
    {
        private readonly HttpClient _client;

        public Browser()
        {
            var site = new Uri(Environment.GetEnvironmentVariable("CAJAPUNTOV_URL") ?? "http://127.0.0.1:8080/");
            _client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false }) { BaseAddress = site };
        }

        public CookieContainer Cookies { get; } = new CookieContainer();

        public Response Get(string url)
        {
            return Send(new HttpRequestMessage(HttpMethod.Get, url));
        }

        /// <summary>Gets the page, following redirects.</summary>
        public Response Open(string url)
        {
            var response = Get(url);
            return response.Location == null ? response : Open(response.Location);
        }

        public Response Post(Response page, params (string Name, string Value)[] fields)
        {
            return PostTo(page.Url, page, fields);
        }

        public Response PostTo(string url, Response page, params (string Name, string Value)[] fields)
        {
            var form = Regex.Matches(page.Html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
                .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            foreach (var field in fields)
            {
                form[field.Name] = field.Value;
            }
            return Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form) });
        }

        /// <summary>The first group of the first match, such as an input's name.</summary>
        public static string Find(Response page, string pattern)
        {
            var match = Regex.Match(page.Html, pattern);
            Assert.True(match.Success, "Not found on " + page.Url + ": " + pattern);
            return match.Groups[1].Value;
        }

        private Response Send(HttpRequestMessage request)
        {
            using var response = _client.Send(request);
            var url = new Uri(_client.BaseAddress, request.RequestUri).ToString();
            return new Response(response.StatusCode, url, response.Headers.Location?.ToString(), response.Content.ReadAsStringAsync().Result);
        }
    }
}
