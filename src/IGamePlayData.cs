/*
 * Contract returning a non-generic dictionary of data for a given level number.
 */
using System.Collections;

public interface IGamePlayData
{
    IDictionary ReadData(int level);
}
