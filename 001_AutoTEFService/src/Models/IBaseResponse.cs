namespace AutoTEF.Service.Models;

/// <summary>
/// Marks the bodies that the service answers with.
/// </summary>
public interface IBaseResponse
{
}
