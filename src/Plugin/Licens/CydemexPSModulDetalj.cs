/*
 * Describes one module entry: a name, a code, an active flag and a back-reference to the owning
 * module, all settable after construction. The constructor does not add the entry to the parent's
 * Details list, so callers place it there separately.
 */
namespace Plugin.Licens {
public class CydemexPSModulDetalj
  {
      private string _modulnamn;
      private string _modulkod;
      private CydemexPSModul _parent;
      private bool _aktiv;

      public CydemexPSModulDetalj(CydemexPSModul parent, string name, string code, bool aktiv)
      {
          _parent = parent;
          _modulnamn = name;
          _modulkod = code;
          _aktiv = aktiv;
      }

      public CydemexPSModul Parent
      {
          get { return _parent; }
          set { _parent = value; }
      }

      public string ModulNamn
      {
          get { return _modulnamn; }
          set { _modulnamn = value; }
      }

      public string ModulKod
      {
          get { return _modulkod; }
          set { _modulkod = value; }
      }

      public bool Aktiv
      {
          get { return _aktiv; }
          set { _aktiv = value; }
      }
  }
}
