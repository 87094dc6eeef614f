using LSRetail.Omni.Domain.DataModel.Pos.Hints;

namespace LSRetail.Omni.Domain.Services.Pos.Hints
{
    public interface IHintRepository
    {
        /// <summary>The stored hint of the staff member; null if none is stored.</summary>
        Hint Get(string staffId, Hint.HintTypes hintType);
        void Save(Hint hint);
        /// <summary>Sets the show count of every hint type of the staff member.</summary>
        void SetAll(string staffId, int showCountLeft);
    }

    /// <summary>Hints a staff member is shown: each a given number of times, unless cleared; reset shows them again.</summary>
    public class HintService
    {
        public const int DefaultShowCount = 1;

        private readonly IHintRepository repository;

        public HintService(IHintRepository repository)
        {
            this.repository = repository;
        }

        public Hint GetHint(string staffId, Hint.HintTypes hintType)
        {
            return repository.Get(staffId, hintType) ?? new Hint { StaffId = staffId, HintType = hintType, ShowCountLeft = DefaultShowCount };
        }

        /// <summary>Stores the hint; shown: it was just shown once more.</summary>
        public void SaveHint(Hint hint, bool shown)
        {
            if (shown && hint.ShowCountLeft > 0)
                hint.ShowCountLeft--;
            repository.Save(hint);
        }

        public void ClearHints(string staffId) => repository.SetAll(staffId, 0);

        public void ResetHints(string staffId) => repository.SetAll(staffId, DefaultShowCount);
    }
}
