/*
 * Editor field attribute that holds a relative base path as a Uri, with a null path replaced by
 * string.Empty, and a file filter that defaults to "*".
 */
using System;
using UnityEngine;

public class ResourceSelectAttribute : PropertyAttribute {
	string _basePath;
	public Uri BaseUri {
		get { return _baseUri; }
		private set { _baseUri = value; }
	}
	public string Filter { get; private set; }

	private Uri _baseUri;

	public ResourceSelectAttribute(string basePath = null, string filter = "*") {
		basePath = basePath ?? string.Empty;
		BaseUri = new Uri(basePath, UriKind.Relative);
		Filter = filter;
	}
}
