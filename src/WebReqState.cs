/*
 * Carries a 1024-byte buffer, a FileStream created or truncated at the given path, and the
 * HttpWebResponse and its stream for one request.
 */
using System;
using System.Net;
using System.IO;

internal class WebReqState
{
	public const int BufferSize = 1024;
	public byte[] Buffer;
	public FileStream fs;
	public Stream OrginalStream;
	public HttpWebResponse WebResponse;

	public WebReqState(string path)
	{
		Buffer = new byte[BufferSize];
		fs = new FileStream(path, FileMode.Create);
	}
}
