/*
 * Replacement of ComponentOne's C1RibbonForm (C1.Win.C1Ribbon), written for this project because
 * ComponentOne can't be had: the project's forms use it as a plain Form.
 */
namespace C1.Win.C1Ribbon
{
	using System.Windows.Forms;

	public class C1RibbonForm : Form
	{
	}
}
