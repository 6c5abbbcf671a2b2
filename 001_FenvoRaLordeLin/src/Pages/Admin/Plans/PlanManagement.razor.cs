/*
 * Keeps an ordered list of stage tabs that the markup renders as MudTabs panels, with _index bound
 * to the active panel. Adding a tab stores the wanted selection in _nextIndex, and OnAfterRender
 * applies it once the new panel has rendered, then re-renders. Removing and moving tabs set _index
 * directly.
 */
using MudBlazor;

namespace FenvoRa.LordeLin.Pages.Admin.Plans;

public partial class PlanManagement : ComponentBase
{
    private int _index;
    private int? _nextIndex;

    public void RemoveTab(Guid id)
    {
        _tabs.RemoveAll(tab => tab.Id == id);
        // Clamps the selection to the last remaining tab; when the list becomes empty, _index ends
        // at -1.
        if (_index >= _tabs.Count) _index = _tabs.Count - 1;
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();

        AddTabCallback(append: true); // demonstrating appending stages
        AddTabCallback(append: true);
        AddTabCallback(append: true);
        StateHasChanged();
    }

    private void AddTabCallback(bool append)
    {
        // Starts from the letter at the current count and skips names already in use. For example,
        // tabs A and C (after B was removed) give count 2, 'C' is taken, so the new tab is named
        // D.
        var nextLetter = (char)('A' + _tabs.Count);
        while (_tabs.Any(t => t.Name == $"Tab {nextLetter}")) nextLetter++; // Ensure unique letter

        var newTab = new TabView
        {
            Name = $"Tab {nextLetter}",
            Content = $"A new tab (Tab {nextLetter})",
            Id = Guid.NewGuid() // Generate unique ID
        };

        if (append)
        {
            _tabs.Add(newTab);
            _nextIndex = _tabs.Count - 1; // Set the newly added tab as the active one
        }
        else
        {
            _tabs.Insert(0, newTab);
            _nextIndex = 0; // Set the newly added first tab as the active one
        }
    }

    protected override void OnAfterRender(bool firstRender)
    {
        if (_nextIndex != null)
        {
            _index = _nextIndex.Value;
            _nextIndex = null;
            StateHasChanged();
        }
    }
    
    private List<TabView> _tabs = [];

    public void MoveTab(int index, bool moveLeft)
    {
        var newIndex = index + (moveLeft ? -1 : 1);

        // Boundary check
        if (newIndex >= 0 && newIndex < _tabs.Count)
        {
            (_tabs[index], _tabs[newIndex]) = (_tabs[newIndex], _tabs[index]);
            // The selection follows the moved tab; a move past either end changes nothing but
            // still re-renders.
            _index = newIndex;
        }

        StateHasChanged();
    }
    
    private class TabView
    {
        public string Name { get; set; }
        
        public string Content { get; set; }
        
        public Guid Id { get; set; }
    }
}
