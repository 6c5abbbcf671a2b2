using Microsoft.AspNetCore.Components;

namespace FenvoRa.LordeLin
{
    public class _Imports : ComponentBase
    {
    }
}
