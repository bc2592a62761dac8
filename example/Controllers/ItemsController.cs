using FluentValidation;
using Microsoft.AspNetCore.Mvc;
using NationalInstruments.SystemLink.ServiceBase;
using NationalInstruments.SystemLink.ServiceBase.ErrorHandling;
using NationalInstruments.SystemLink.ServiceBase.Lifecycle;

namespace Example.Controllers
{
    /// <summary>An item: a name and a value.</summary>
    public class Item
    {
        /// <summary>Gets or sets the name that identifies the item.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the value of the item.</summary>
        public double Value { get; set; }
    }

    /// <summary>Checks an item's body.</summary>
    public class ItemValidator : AbstractValidator<Item>
    {
        /// <summary>Initializes a new instance of the <see cref="ItemValidator"/> class.</summary>
        public ItemValidator()
        {
            RuleFor(item => item.Name).NotEmpty().WithState(_ => ErrorBuilder.From(WebServicesErrorCodes.MissingRequiredJsonKey).Build());
        }
    }

    /// <summary>Stores items in memory.</summary>
    [ApiController]
    [Route("v1")]
    public class ItemsController : BaseController
    {
        private static readonly Dictionary<string, Item> _items = new Dictionary<string, Item>();
        private static readonly ItemValidator _validator = new ItemValidator();

        private readonly ILifecycleService _lifecycleService;

        /// <summary>Initializes a new instance of the <see cref="ItemsController"/> class.</summary>
        /// <param name="lifecycleService">Tells the status of the service.</param>
        public ItemsController(ILifecycleService lifecycleService)
        {
            _lifecycleService = lifecycleService;
        }

        /// <summary>Stores an item; a name already stored is an error of the action.</summary>
        [HttpPost("items")]
        public IActionResult CreateItem([FromBody] Item item)
        {
            if (AuthResult == null)
            {
                return CreateUnauthorizedResponse();
            }

            if (!Validate(item, _validator, out var error))
            {
                return CreateBadRequestResponse(error);
            }

            lock (_items)
            {
                _items.Add(item.Name, item);
            }

            return Ok(item);
        }

        /// <summary>Answers the item of the given name.</summary>
        [HttpGet("items/{name}")]
        public IActionResult GetItem(string name)
        {
            if (AuthResult == null)
            {
                return CreateUnauthorizedResponse();
            }

            lock (_items)
            {
                return _items.TryGetValue(name, out var item) ? Ok(item) : CreateResponse(SkylineErrorCodes.NotFound);
            }
        }

        /// <summary>Answers the lifecycle status of the service.</summary>
        [HttpGet("status")]
        public IActionResult GetStatus()
        {
            return Ok(new { status = _lifecycleService.Status.ToString() });
        }
    }
}
