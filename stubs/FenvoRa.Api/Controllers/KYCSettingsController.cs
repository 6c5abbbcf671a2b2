/*
 * KYC settings: the admin's list (paged, sorted, searched by name), one setting and its update,
 * and the active settings for any signed-in user. There is no create or delete: the settings are
 * those the store seeds.
 */
using FenvoRa.Api.Data;
using FenvoRa.Application.Shared;
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.KYCSetting;
using FenvoRa.LordeLin.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace FenvoRa.Api.Controllers
{
    [Authorize(Roles = "Admin")]
    public class KYCSettingsController(Store store) : ApiControllerBase(store)
    {
        [HttpPost]
        public IActionResult GetKYCSettings([FromBody] GetAllRecordInput input)
        {
            var rows = Store.KycSettings.Where(s => string.IsNullOrWhiteSpace(input.SearchText)
                || s.Name.Contains(input.SearchText.Trim(), StringComparison.OrdinalIgnoreCase));
            var sorted = KycListing.Sort(rows, input.SortBy, new()
            {
                ["Name"] = s => s.Name,
                ["Type"] = s => s.Type,
                ["IsRequiredSelfie"] = s => s.IsRequiredSelfie,
                ["IsRequiredFrontImage"] = s => s.IsRequiredFrontImage,
                ["IsRequiredBackImage"] = s => s.IsRequiredBackImage,
                ["IsActive"] = s => s.IsActive,
            });
            return Ok(KycListing.Page(sorted.Select(ToDto), input));
        }

        [HttpGet]
        public IActionResult GetKYCSetting(int id)
        {
            var setting = Store.KycSettings.FirstOrDefault(s => s.Id == id);
            if (setting == null)
                return NotFound("KYC setting");
            return Ok(setting);
        }

        [HttpPut]
        public IActionResult UpdateKYCSetting([FromBody] CreateOrEditKYCSettingDto input)
        {
            var setting = Store.KycSettings.FirstOrDefault(s => s.Id == input.Id);
            if (setting == null)
                return NotFound("KYC setting");
            var invalid = Invalid(("Name", "Name is required.", string.IsNullOrWhiteSpace(input.Name)));
            if (invalid != null)
                return invalid;

            setting.Name = input.Name.Trim();
            setting.IsRequiredSelfie = input.IsRequiredSelfie;
            setting.IsRequiredFrontImage = input.IsRequiredFrontImage;
            setting.IsRequiredBackImage = input.IsRequiredBackImage;
            setting.IsActive = input.IsActive;
            return Ok("KYC setting has been updated.");
        }

        [HttpGet]
        [Authorize]
        public IActionResult GetKYCSettingActiveList() =>
            Ok(Store.KycSettings.Where(s => s.IsActive).Select(ToDto).ToList());

        internal static KycSettingDto ToDto(CreateOrEditKYCSettingDto setting) => new()
        {
            Id = setting.Id,
            Name = setting.Name,
            Type = (int)setting.Type,
            IsRequiredSelfie = setting.IsRequiredSelfie,
            IsRequiredFrontImage = setting.IsRequiredFrontImage,
            IsRequiredBackImage = setting.IsRequiredBackImage,
            IsActive = setting.IsActive
        };
    }

    /// <summary>
    /// Sorting and paging of the KYC lists as GetAllRecordInput asks.
    /// </summary>
    internal static class KycListing
    {
        /// <summary>
        /// sortBy is "{column} {Ascending|Descending}"; an unknown column keeps the list's order.
        /// </summary>
        public static IEnumerable<T> Sort<T>(IEnumerable<T> rows, string sortBy, Dictionary<string, Func<T, object>> columns)
        {
            var parts = (sortBy ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || !columns.TryGetValue(parts[0], out var key))
                return rows;
            return parts.Length > 1 && parts[1].StartsWith("desc", StringComparison.OrdinalIgnoreCase)
                ? rows.OrderByDescending(key)
                : rows.OrderBy(key);
        }

        public static PagedList<T> Page<T>(IEnumerable<T> rows, GetAllRecordInput input)
        {
            var all = rows.ToList();
            var size = input.RowsPerPage > 0 ? input.RowsPerPage : all.Count;
            var page = Math.Max(input.PageNumber, 1);
            return new PagedList<T> { TotalRows = all.Count, Items = all.Skip((page - 1) * size).Take(size).ToList() };
        }
    }
}
