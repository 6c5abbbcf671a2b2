// Usings that the code-behind files rely on without naming them.
global using Microsoft.AspNetCore.Components;
global using MudBlazor;
global using FenvoRa.LordeLin.Contracts.Consumers;
global using FenvoRa.LordeLin.Contracts.Providers;
global using FenvoRa.LordeLin.Contracts.Services;
global using FenvoRa.LordeLin.Features.Identity.Users.Queries.GetUsers;
global using FenvoRa.LordeLin.Providers;
