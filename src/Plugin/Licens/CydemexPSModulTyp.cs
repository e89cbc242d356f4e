namespace Plugin.Licens {
/// <summary>
/// The type a module is made with; callers give it as a number, for example (CydemexPSModulTyp)1.
/// </summary>
public enum CydemexPSModulTyp
  {
  }
}
