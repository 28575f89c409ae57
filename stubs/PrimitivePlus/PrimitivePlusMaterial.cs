// Stand-in for the PrimitivePlus asset's material component: the code only adds it.
using UnityEngine;

namespace PrimitivePlus
{
	public class PrimitivePlusMaterial : MonoBehaviour
	{
	}
}
