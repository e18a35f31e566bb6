/*
 * Round outcome values, with Non first, so a default eRoundMode reads Non.
 */
using System;

namespace Dalnetro
{
	public enum eRoundMode
	{
		Non,
		Single,
		Double,
		Triple,
		ＨomeRun,
		Out,
		Strike,
	}
} // namespace Dalnetro
