using UnityEngine;

namespace Game43
{
} // namespace Game43
