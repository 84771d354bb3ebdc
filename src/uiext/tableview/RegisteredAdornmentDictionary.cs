/*
 * A serializable dictionary from string keys to TableViewAdornment values that adds no members of
 * its own.
 */
using System;

namespace uiext.tableview
{
  [Serializable]
  public class RegisteredAdornmentDictionary : TVSerializableDictionary<string, TableViewAdornment>
  { }
}
