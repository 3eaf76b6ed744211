/*
 * Bundles three settable values describing an object: an element type, a dictionary flag and a
 * name-keyed map of PropertyMetadata; as a struct it is copied on assignment.
 */
using System;
using System.Collections.Generic;

internal struct ObjectMetadata {
	private Type element_type;
	private bool is_dictionary;
	private IDictionary<string, PropertyMetadata> properties;

	public Type ElementType {
		get {
			return element_type;
		}
		set {
			element_type = value;
		}
	}

	public bool IsDictionary {
		get {
			return is_dictionary;
		}
		set {
			is_dictionary = value;
		}
	}

	public IDictionary<string, PropertyMetadata> Properties {
		get {
			return properties;
		}
		set {
			properties = value;
		}
	}
}
