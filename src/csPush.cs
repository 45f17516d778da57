using UnityEngine; using System.Collections; public class csPush : MonoBehaviour { }
