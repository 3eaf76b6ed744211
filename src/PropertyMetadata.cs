/// <summary>
/// An empty value type with no fields, so every instance is identical.
/// </summary>
internal struct PropertyMetadata {
}
