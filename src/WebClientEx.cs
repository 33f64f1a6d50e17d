/*
 * WebClient that keeps cookies between requests: each HTTP request gets the container passed to
 * the constructor, and cookies from every response, sync or async, are added back to it.
 */
using System;
using System.Net;

public class WebClientEx : WebClient
{
    private readonly CookieContainer container = new CookieContainer();

    public WebClientEx(CookieContainer container)
    {
        // Replaces the field's own new container, so clients given the same container share
        // cookies.
        this.container = container;
    }

    protected override WebRequest GetWebRequest(Uri address)
    {
        WebRequest request = base.GetWebRequest(address);
        // Non-HTTP requests pass through without cookies.
        HttpWebRequest httpRequest = request as HttpWebRequest;
        if (httpRequest != null)
        {
            httpRequest.CookieContainer = container;
        }
        return request;
    }

    protected override WebResponse GetWebResponse(WebRequest request, IAsyncResult result)
    {
        WebResponse response = base.GetWebResponse(request, result);
        ReadCookies(response);
        return response;
    }

    protected override WebResponse GetWebResponse(WebRequest request)
    {
        WebResponse response = base.GetWebResponse(request);
        ReadCookies(response);
        return response;
    }

    private void ReadCookies(WebResponse r)
    {
        HttpWebResponse response = r as HttpWebResponse;
        if (response != null)
        {
            CookieCollection cookies = response.Cookies;
            container?.Add(cookies);
        }
    }
}
