/*
 * Groups module detail entries under one module type. The constructor starts an empty linked list,
 * and callers add or remove entries on the list returned by the getter-only Details property.
 */
using System.Collections.Generic;

namespace Plugin.Licens {
public class CydemexPSModul
  {
      private LinkedList<CydemexPSModulDetalj> _details;
      private CydemexPSModulTyp _typ;

      public CydemexPSModul(CydemexPSModulTyp type)
      {
          _details = new LinkedList<CydemexPSModulDetalj>();
          _typ = type;
      }

      public LinkedList<CydemexPSModulDetalj> Details
      {
          get { return _details; }
      }

      public CydemexPSModulTyp ModulTyp
      {
          get { return _typ; }
          set { _typ = value; }
      }
  }
}
