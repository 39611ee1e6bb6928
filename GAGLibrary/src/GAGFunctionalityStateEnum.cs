/*
 * Declares four named states: None, New, Equal and Changed.
 */
using Devart.Data.Oracle;
using GALMEZA.GAG.GAGLibrary.Extensions;

namespace GALMEZA.GAG.GAGLibrary
{
	public enum GAGFunctionalityStateEnum
	{
		None,
		New,
		Equal,
		Changed
	}
}
