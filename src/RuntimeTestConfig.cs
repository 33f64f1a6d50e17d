/// <summary>
/// Empty class declaring no fields, properties or methods.
/// </summary>
public class RuntimeTestConfig {
}
