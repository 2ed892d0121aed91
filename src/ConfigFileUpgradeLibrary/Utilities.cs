/*
 * Strips null characters from both ends of a string, then keeps only the text before the first
 * null still left inside it.
 */
using System;



namespace ConfigFileUpgradeLibrary
{
  public class Utilities
  {
    #region Constructors
    public Utilities()
    {
    }
    #endregion
    #region APIs
    #region Data Cleaning

    ///<summary>Takes a potentially garbled string and clears out extraneous null space characters.</summary>
    public string CleanNullCharactersAndExtraAppendedDataFromInstallShieldData(string GarbledData)
    {

      // Example: "\0ab\0cd\0" trims to "ab\0cd", and the cut at the first remaining null then
      // gives "ab".
      GarbledData = GarbledData.Trim('\0');

      if (GarbledData.IndexOf('\0') == -1)
      {
        return GarbledData;
      }
      return GarbledData.Substring(0, GarbledData.IndexOf('\0'));

    }
    #endregion // Data Cleaning
    #endregion // API
  }
}
